/*
 * Keeps the current GameState, which starts at InGame, and Awake publishes the component as the
 * static instance that other code reads and sets.
 */
using UnityEngine;

public class GameStateManager : MonoBehaviour
{
    public static GameStateManager instance;
    private GameState gameState = GameState.InGame;

    private void Awake()
    {
        instance = this;
    }

    public GameState GetGameState()
    {
        return gameState;
    }

    public void SetGameState(GameState state)
    {
        gameState = state;
    }
}
