/*
 * Names stat slots; the single member TEST_STAT has value 0.
 */
using UnityEngine;

public enum AchievementStatIndex {
    TEST_STAT,
}
