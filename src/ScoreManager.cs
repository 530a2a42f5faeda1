/*
 * Awake sets the static instance; AddScore(10, 2) adds 10 to scores[1], and player numbers other
 * than 1 or 2 throw.
 */
using UnityEngine;

public class ScoreManager : MonoBehaviour
{
    public static ScoreManager instance;
    // The totals of players 1 and 2.
    public int[] scores = new int[2];

    private void Awake()
    {
        instance = this;
    }

    public void AddScore(int score, int playerNumber)
    {
        scores[playerNumber - 1] += score;
    }
}
