/*
 * Runs Program.Main in process with scripted standard input and checks the lines it prints. Play
 * swaps Console's reader and writer, puts them back even when Main throws, and returns the
 * non-empty output lines. Frames keeps only the per-frame lines, the ones that contain " | ", and
 * Player cuts one player's part out of such a line. Every test starts a fresh Main, which rebuilds
 * the level after clearing the static scene and axes.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

// One class: the stand-ins hold static state, so the tests run one after another.
public class PlayerControlTests
{
    // Feeds the lines to the start as its users run it and gives back what it prints.
    static string[] Play(params string[] lines)
    {
        TextReader input = Console.In;
        TextWriter output = Console.Out;
        StringWriter printed = new StringWriter();
        // Main reads until this reader runs out, so it returns once these lines are used.
        Console.SetIn(new StringReader(string.Join("\n", lines) + "\n"));
        Console.SetOut(printed);
        try { Program.Main(); }
        finally { Console.SetIn(input); Console.SetOut(output); }
        return printed.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries);
    }

    static string[] Frames(params string[] lines) => Play(lines).Where(l => l.Contains(" | ")).ToArray();

    /// <summary>
    /// Part 0 holds the state, rotator and lit button; "A | B | C" split gives player 1 at index 1
    /// and player 2 at index 2.
    /// </summary>
    static string Player(string frame, int n) => frame.Split(" | ")[n];

    [Fact]
    public void AxisRunsAndTurns()
    {
        string[] frames = Frames("", "axis Horizontal1 1", "axis Horizontal1 -1", "axis Horizontal1 0");
        Assert.Contains("velocity (5, 0) grounded facing right walk", Player(frames[1], 1));
        Assert.Contains("velocity (-5, 0) grounded facing left walk", Player(frames[2], 1));
        Assert.Contains("velocity (0, 0) grounded facing left idle", Player(frames[3], 1));
    }

    [Fact]
    public void JumpsFromGroundOrWallOnly()
    {
        // The expected outcome: a grounded press gives velocity 20 and a jump sound. A press at
        // (0, 5) changes nothing. A press while touching the Wall adds 20 and a second sound,
        // whatever the distance. After leaving the Wall a press does nothing, and placing the
        // player back at y .5 grounds it.
        string[] lines = Play("", "press Jump1", "", "place 1 0 5", "press Jump1", "touch 1 Wall", "press Jump1", "leave 1 Wall", "press Jump1", "place 1 0 .5");
        Assert.Equal(2, lines.Count(l => l.StartsWith("play jump")));
        string[] frames = lines.Where(l => l.Contains(" | ")).ToArray();
        Assert.Contains("velocity (0, 20) grounded facing right jump_in", Player(frames[1], 1));
        Assert.Contains("grounded facing right jump_in", Player(frames[2], 1));
        Assert.Contains("velocity (0, 20) airborne", Player(frames[4], 1));
        Assert.Contains("velocity (0, 40) airborne", Player(frames[6], 1));
        Assert.Contains("velocity (0, 40) airborne", Player(frames[8], 1));
        Assert.Contains("grounded facing right idle", Player(frames[9], 1));
    }

    [Fact]
    public void SpikesAndTheOtherPlayerHurt()
    {
        // Neither touch is ever left, so OnTriggerStay2D keeps arriving through the 105 idle
        // frames; by the last one both bodies must show and player 1 must walk at full speed.
        string[] frames = Frames(new[] { "", "touch 1 Spikes", "axis Horizontal1 1", "touch 2 Player1" }.Concat(Enumerable.Repeat("", 105)).ToArray());
        Assert.Contains("body hidden", Player(frames[1], 1));
        Assert.Contains("velocity (2.5, 0) grounded facing right walk body shown", Player(frames[2], 1));
        Assert.Contains("body hidden", Player(frames[3], 2));
        Assert.Contains("velocity (5, 0) grounded facing right walk body shown", Player(frames.Last(), 1));
        Assert.Contains("body shown", Player(frames.Last(), 2));
    }

    [Fact]
    public void LitGravityButtonScoresAndSpins()
    {
        string[] frames = Frames("touch 1 Button2", "press Fire11", "touch 1 Button1", "press Fire11");
        Assert.Equal(frames[0], frames[1]);
        Assert.StartsWith("InGame rotator 180 lit Button", frames[3]);
        Assert.DoesNotContain("lit Button1", frames[3]);
        Assert.EndsWith("score 10", Player(frames[3], 1));
        Assert.EndsWith("score 0", Player(frames[3], 2));
        // A press scores once, even on a button lit by the same press.
        frames = Frames("touch 2 Button1", "touch 2 Button2", "touch 2 Button3", "press Fire12");
        Assert.EndsWith("score 10", frames[3]);
    }

    [Fact]
    public void PauseStopsInputUntilPlayResumes()
    {
        // Player 1 must be unchanged at frame 3 while paused, despite the axis and the Jump press.
        // At frame 4 the axis, which persists, moves the player, and the press has already
        // expired.
        string[] frames = Frames("", "state Paused", "axis Horizontal1 1", "press Jump1", "state InGame");
        Assert.Equal(Player(frames[0], 1), Player(frames[3], 1));
        Assert.StartsWith("Paused", frames[3]);
        Assert.Contains("velocity (5, ", Player(frames[4], 1));
    }

    [Fact]
    public void TauntsNeverRepeatTheLastOne()
    {
        string[] taunts = Play(Enumerable.Repeat("taunt 1", 40).ToArray()).Where(l => l.StartsWith("play taunt")).ToArray();
        Assert.NotEmpty(taunts);
        for (int i = 1; i < taunts.Length; i++)
            Assert.NotEqual(taunts[i - 1], taunts[i]);
    }
}
