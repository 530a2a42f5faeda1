/// <summary>
/// The two values GameStateManager keeps; its field starts at InGame.
/// </summary>
public enum GameState
{
    InGame,
    Paused
}
