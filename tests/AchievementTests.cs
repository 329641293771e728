/*
 * Checks three things about achievements and stats. Those already held in SteamUserStats are read
 * in when the game starts. An unlock broadcast and a saved stat change each lead to one more Steam
 * store holding the new value. A scene with only an EventManager leaves a broadcast unlock
 * unstored.
 */
using Steamworks;
using UnityEngine;
using Xunit;

public class AchievementTests : WorldTest
{
    [Fact]
    public void UnlocksAndStatsGoThroughSteamAfterTheStoredOnesAreRead()
    {
        SteamUserStats.SetAchievement("LEVEL6");
        SteamUserStats.SetStat("TEST_STAT", 7);
        StartGame();
        Assert.True(Engine.RunUntil(() => AchievementManager.instance.GetAchievement(AchievementIndex.LEVEL6).unlock));
        Assert.Equal(7, AchievementManager.GetStat(AchievementStatIndex.TEST_STAT).intValue);

        AchievementManager.BroadcastUnlock(AchievementIndex.LEVEL3);
        // StoreCount counts store calls, so 1 after the unlock and 2 after the saved stat mean one
        // store each.
        Assert.True(Engine.RunUntil(() => SteamUserStats.StoreCount == 1));
        SteamUserStats.GetAchievement("LEVEL3", out bool unlocked);
        Assert.True(unlocked);

        AchievementManager.SetStat(AchievementStatIndex.TEST_STAT, 9, save: true);
        Assert.True(Engine.RunUntil(() => SteamUserStats.StoreCount == 2));
        SteamUserStats.GetStat("TEST_STAT", out int stored);
        Assert.Equal(9, stored);
        NoExceptions();
    }

    [Fact]
    public void WithoutSteamBroadcastUnlockDoesNothing()
    {
        Engine.Build(() => new GameObject("EventManager").AddComponent<EventManager>());

        AchievementManager.BroadcastUnlock(AchievementIndex.LEVEL3);
        Engine.Frame();

        SteamUserStats.GetAchievement("LEVEL3", out bool unlocked);
        Assert.False(unlocked);
        NoExceptions();
    }
}
