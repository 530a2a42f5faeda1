// The start: does Unity's part for the scripts in src/. It builds a small level, then plays one frame
// for each line read on standard input; README.md lists the commands.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// New objects join the static scene list in creation order, which is also the order of Update
    /// calls and name lookups; groundCheck under Player1 at (-1, .5) ends up at (-1, -.1), inside
    /// the Ground box.
    /// </summary>
    static GameObject Make(string name, string tag, int layer, float x, float y, GameObject parent = null)
    {
        GameObject go = new GameObject(name) { tag = tag, layer = layer };
        go.transform.parent = parent?.transform;
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>
    /// Each name becomes one AudioClip, and playing that clip prints "play" followed by its name.
    /// </summary>
    static AudioClip[] Clips(params string[] names) => names.Select(n => new AudioClip { name = n }).ToArray();

    public static void Main()
    {
        // Decimals then parse and print with a dot on any machine, which the 'axis' and 'place'
        // values and the tests' expected text such as 2.5 rely on.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // These lists are static and outlive a run, so clearing them lets Main run again, as each
        // test does, without the last run's objects.
        GameObject.scene.Clear();
        Input.axes.Clear();
        LayerMask.layers["Ground"] = 8;

        GameObject manager = Make("GameManager", "Untagged", 0, 0, 0);
        manager.AddComponent<GameStateManager>();
        ScoreManager score = manager.AddComponent<ScoreManager>();
        GameObject rotator = Make("Rotator", "Untagged", 0, 0, 0);
        rotator.AddComponent<RotatorScript>();
        // A 20 by 1 box centred on (0, -.5) covers x from -10 to 10 and y from -1 to 0, and it is
        // the only object on layer 8.
        Make("Ground", "Untagged", 8, 0, -.5f).AddComponent<Collider2D>().size = new Vector2(20, 1);
        Make("Wall", "Untagged", 9, 10, 2).AddComponent<Collider2D>();
        Make("Spikes", "Spikes", 0, 5, .5f).AddComponent<Collider2D>();
        for (int i = 1; i <= 3; i++)
        {
            GameObject button = Make("Button" + i, "GravityButton", 0, i * 3 - 6, 3);
            button.AddComponent<Collider2D>();
            // Button1 starts opaque and the others at half alpha; the frame text calls the first
            // button with alpha above .5 the lit one.
            button.AddComponent<SpriteRenderer>().color = new Color(1, 1, 1, i == 1 ? 1 : .5f);
        }

        PlayerControl[] players = new PlayerControl[2];
        for (int n = 1; n <= 2; n++)
        {
            GameObject player = Make("Player" + n, "Player", 0, n * 2 - 3, .5f);
            Make("groundCheck", "Untagged", 0, 0, -.6f, player);
            Make("body", "Untagged", 0, 0, 0, player).AddComponent<MeshRenderer>();
            player.AddComponent<Rigidbody2D>();
            player.AddComponent<Animator>();
            player.AddComponent<AudioSource>();
            player.AddComponent<CircleCollider2D>();
            // AddComponent runs Awake at once, before the fields below are set.
            PlayerControl control = player.AddComponent<PlayerControl>();
            control.playerNumber = n;
            control.rotator = rotator;
            control.skAnim = player.AddComponent<SkeletonAnimation>();
            control.jumpClips = Clips("jump1", "jump2");
            control.taunts = Clips("taunt1", "taunt2", "taunt3");
            players[n - 1] = control;
        }

        // Tuples compare by value, so 'leave' removes the pair that its 'touch' added; each pair
        // kept here gets OnTriggerStay2D every frame, including the frame of the touch itself.
        List<(GameObject player, Collider2D col)> contacts = new List<(GameObject, Collider2D)>();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            try
            {
                // Only 1 or 2 picks a player and any other number throws; a second word that is
                // not a number, as in 'axis Horizontal1 1', leaves null.
                GameObject player = words.Length > 1 && int.TryParse(words[1], out int n) ? players[n - 1].gameObject : null;
                switch (words.Length == 0 ? "" : words[0])
                {
                    case "": break;
                    case "axis": Input.axes[words[1]] = float.Parse(words[2]); break;
                    case "press": Input.buttonsDown.Add(words[1]); break;
                    case "touch":
                    case "leave":
                        // 'touch 2 Player1' finds Player1's CircleCollider2D, since
                        // GetComponent<Collider2D> matches subclasses; an unknown name makes First
                        // throw.
                        Collider2D col = GameObject.scene.First(g => g.name == words[2]).GetComponent<Collider2D>();
                        if (words[0] == "touch")
                            contacts.Add((player, col));
                        else
                            contacts.Remove((player, col));
                        player.SendMessage(words[0] == "touch" ? "OnTriggerEnter2D" : "OnTriggerExit2D", col);
                        break;
                    case "place": player.transform.localPosition = new Vector3(float.Parse(words[2]), float.Parse(words[3]), 0); break;
                    case "state": GameStateManager.instance.SetGameState(Enum.Parse<GameState>(words[1])); break;
                    case "taunt":
                        // The coroutine runs to its end within this one line; whatever it yields
                        // is dropped, so any wait inside passes at once.
                        IEnumerator taunt = player.GetComponent<PlayerControl>().Taunt();
                        while (taunt.MoveNext()) { }
                        break;
                    default: throw new FormatException();
                }
            }
            catch (Exception e) when (!(e is TargetInvocationException))
            {
                // Reflection wraps an exception that a script raises through SendMessage in
                // TargetInvocationException, which the catch filter lets end Main; any other error
                // lands here, and no frame is played.
                Console.WriteLine("not a command: " + line);
                continue;
            }

            // One frame runs Update and then FixedUpdate on every object in creation order, then
            // the trigger stays, then presses expire, so both passes see a press; axis values stay
            // set across frames.
            GameObject.scene.ForEach(go => go.SendMessage("Update"));
            GameObject.scene.ForEach(go => go.SendMessage("FixedUpdate"));
            contacts.ForEach(c => c.player.SendMessage("OnTriggerStay2D", c.col));
            Input.buttonsDown.Clear();

            string text = GameStateManager.instance.GetGameState() + " rotator " + rotator.transform.eulerAngles.z + " lit "
                + GameObject.FindGameObjectsWithTag("GravityButton").First(b => b.GetComponent<SpriteRenderer>().color.a > .5f).name;
            foreach (PlayerControl p in players)
            {
                Vector3 at = p.transform.position;
                Vector2 v = p.GetComponent<Rigidbody2D>().velocity;
                // Track 0 prints empty when no animation was set; the first MeshRenderer is the
                // body's, as the player object has none of its own.
                text += $" | player{p.playerNumber} at ({at.x}, {at.y}) velocity ({v.x}, {v.y}) {(p.grounded ? "grounded" : "airborne")}"
                    + $" facing {(p.facingRight ? "right" : "left")} {p.skAnim.state.tracks.GetValueOrDefault(0)}"
                    + $" body {(p.GetComponentsInChildren<MeshRenderer>()[0].enabled ? "shown" : "hidden")} score {score.scores[p.playerNumber - 1]}";
            }
            Console.WriteLine(text);
        }
    }
}
