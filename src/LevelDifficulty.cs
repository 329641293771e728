using UnityEngine;

/// <summary>
/// Represents the level of difficulty the player can choose from.
/// </summary>
public enum LevelDifficulty
{
    /// <summary>
    /// The NORMAL difficulty.
    /// </summary>
    NORMAL = 1,
    /// <summary>
    /// The HARD difficulty.
    /// </summary>
    HARD = 2
}
