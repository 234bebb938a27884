using UnityEngine;

/// <summary>
/// On each level module prefab (obstacles and platforms): its width along the level and the
/// difficulty the level placed it at.
/// </summary>
public class Blocker : MonoBehaviour
{
    /// <summary>
    /// An obstacle's difficulty digit or a platform's tier; NONE for the spawn raft.
    /// </summary>
    public enum Difficulty
    {
        NONE = -1,
        EASY = 0,
        MEDIUM = 1,
        HARD = 2
    }

    public float size = 10;

    public Difficulty difficulty = Difficulty.NONE;

    public void SetDifficulty(Difficulty d)
    {
        difficulty = d;
    }
}
