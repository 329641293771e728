/*
 * Lists achievements as implicit integers from zero in declaration order: LEVEL3 is 0 and
 * SURVIVAL_30 is 27, and appending keeps earlier values.
 */
using UnityEngine;

[System.Serializable]
public enum AchievementIndex
{
    LEVEL3,
    LEVEL6,
    LEVEL9,
    ALL_GUNS,
    NO_GUNS,
    MAX_RADAR,
    MAX_HANGAR,
    S_RANK_1,
    S_RANK_2,
    S_RANK_3,
    S_RANK_4,
    S_RANK_5,
    S_RANK_6,
    S_RANK_7,
    S_RANK_8,
    S_RANK_9,
    S_RANK_ALL,
    ALL_BLOCKS,
    KILL_MONSTER,
    KILL_CAVE,
    LEVEL_CREDITS,
    SURVIVAL_5,
    HALF_WING,
    KILL_ALL,
    NO_CAVE,
    SURVIVAL_15,
    NO_GUNS2,
    SURVIVAL_30,
}
