/*
 * Plays LEVEL1 to its results screen, either by destroying a boss with a chosen kill target or by
 * quitting after one kill. Each test then checks the rank letter and its icon, the score, bonus
 * and total texts, the items and blocks awarded, the next-level unlock and achievements. It also
 * checks which button press leaves the results for the hangar or the credits. BeatTheBoss sets the
 * kill target and level ID inside Play's setup, before the level runs, and records the item count
 * at that moment. The first test then restarts and continues to show that the credits, unlock and
 * items were saved.
 */
using System.Linq;
using Steamworks;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class ResultsTests : PlayTest
{
    static string Text(GameObject area) { return area.GetComponent<UnityEngine.UI.Text>().text; }

    /// <summary>
    /// Looks up a level's LevelData by id in the item factory's LevelDictionary.
    /// </summary>
    static LevelData LevelItem(int id) { return ((LevelDictionary)ItemFactory.Instance.FindDictionary<LevelDictionary>()).items[id]; }

    /// <summary>Plays LEVEL1 with a boss and the given kill target, kills the boss and waits for the results.</summary>
    static Level BeatTheBoss(int killTarget, out int items, bool extraLife = false, int levelID = 1)
    {
        shipFrame boss = null;
        int before = 0;
        Level level = Play(l =>
        {
            // The item count is taken inside setup, before anything can be won, and returned
            // through items as the baseline.
            before = Items();
            l.control.killTarget = killTarget;
            l.results.levelID = levelID;
            (boss = Enemy("Boss", new Vector3(0, 5, 0), Drone, Hover)).bossFlag = true;
            // The boss is the only enemy and is flagged as the boss, at (0, 5, 0).
            boss.GetComponent<drops>().rareDropRate = 0;  // a part dropped and picked up would add to the rewards
        });
        if (extraLife)
        {
            // A Life pickup placed at (0, -20, 0); the wait for lives to reach 3 confirms it was
            // collected before the boss fight.
            Object.Instantiate(level.pickups["Life"], new Vector3(0, -20, 0), Quaternion.identity);
            Assert.True(Engine.RunUntil(() => level.control.lives == 3));
        }
        FireUntil(() => boss.explodeActive);
        // The results screen may take up to 480 frames to open after the boss explodes; one more
        // frame lets it fill in its texts.
        Assert.True(Engine.RunUntil(() => level.results.gameObject.activeSelf, 60 * 8));
        Engine.Frame();
        items = before;
        return level;
    }

    /// <summary>
    /// Holds the button for one frame and releases it the next, so the press is seen exactly once.
    /// </summary>
    static void Press(string button)
    {
        Input.SetButton(button, true);
        Engine.Frame();
        Input.SetButton(button, false);
        Engine.Frame();
    }

    [Fact]
    public void EveryKillWithNoLifeLostRanksSGivesTheRewardsUnlocksTheNextLevelAndContinueBanksTheTotal()
    {
        // With a kill target of 1 and the boss as the one kill, every kill is made and no life is
        // lost, which ranks S.
        Level level = BeatTheBoss(killTarget: 1, out int items);
        levelComplete results = level.results;

        Assert.Equal("S", results.rankText);
        Assert.True(results.RankArea.transform.GetChild(0).gameObject.activeSelf);
        // The bonus is added to the score: 3100 + 3000 = 6100, and the money text shows the same
        // total.
        Assert.Equal(("3100", "3000", "6100"), (Text(results.ScoreArea), Text(results.BonusArea), Text(results.TotalArea)));
        Assert.Equal("6100", Text(results.Money.transform.GetChild(0).GetChild(0).gameObject));
        // An S win adds four items and four entries to blockTrack.
        Assert.Equal(items + 4, Items());
        Assert.Equal(4, level.control.blockTrack.Count);
        Assert.True(SaveManager.PlayerController().IsLevelUnlock(LevelItem(2)));
        Assert.True(Engine.RunUntil(() => { SteamUserStats.GetAchievement("S_RANK_1", out bool s); return s; }));
        // Proceed stays hidden while the results reveal themselves; the score label shows before
        // the rank label, and pressing A reveals the total, the complete label and Proceed.
        Assert.False(results.Proceed.activeSelf);

        Assert.True(Engine.RunUntil(() => results.ScoreLabel.activeSelf));
        Assert.False(results.RankLabel.activeSelf);
        Press("A");
        Assert.True(results.Proceed.activeSelf);
        Assert.True(results.TotalArea.activeSelf);
        Assert.True(results.completeLabel.activeSelf);
        // Waits 30 frames before pressing S to leave for the hangar, where the 6100 total has been
        // added to the credits.
        Engine.RunUntil(() => false, 30);
        Press("S");
        Assert.True(Engine.RunUntil(() => Active(SceneIndex.UI_HANGER)));
        Assert.Equal(6100, SaveManager.PlayerController().player.credits);
        Assert.Equal((1f, 0.02f), (Time.timeScale, Time.fixedDeltaTime));  // the hangar's physics steps as the level's did

        // Restart and Continue reload the save, and the credits, unlock and items are still there.
        Restart();
        Continue();
        Assert.Equal(6100, SaveManager.PlayerController().player.credits);
        Assert.True(SaveManager.PlayerController().IsLevelUnlock(LevelItem(2)));
        Assert.Equal(items + 4, Items());
        NoExceptions();
    }

    [Theory]
    [InlineData(false, "C", 9, "150")]
    [InlineData(true, "C+", 8, "150")]
    public void HalfTheKillTargetRanksCAndAnExtraLifeLiftsItWithOnlyTheCReward(bool extraLife, string rank, int grade, string bonus)
    {
        // One kill against a target of 2 ranks C; collecting the extra life lifts it to C+,
        // showing rank icon 8 instead of 9, while the bonus stays 150 and only one item and the
        // blockTrack entry (0, 4) are given.
        Level level = BeatTheBoss(killTarget: 2, out int items, extraLife);

        Assert.Equal(rank, level.results.rankText);
        Assert.True(level.results.RankArea.transform.GetChild(grade).gameObject.activeSelf);
        Assert.Equal(bonus, Text(level.results.BonusArea));
        Assert.Equal(new Vector2(0, 4), level.control.blockTrack.Single());
        Assert.Equal(items + 1, Items());
        NoExceptions();
    }

    [Fact]
    public void AFourthWinOfLevelFourInARowUnlocksNoCaveAndKeepsCounting()
    {
        // lootCaveCount starts at 3, so this win of level 4 is the fourth, which raises it to 4
        // and grants NO_CAVE.
        PlayerPrefs.SetInt("lootCaveCount", 3);
        BeatTheBoss(killTarget: 1, out _, levelID: 4);

        Assert.True(Engine.RunUntil(() => { SteamUserStats.GetAchievement("NO_CAVE", out bool s); return s; }));
        Assert.Equal(4, PlayerPrefs.GetInt("lootCaveCount"));
        NoExceptions();
    }

    [Fact]
    public void AGameOverRanksFWithNoBonusRewardOrUnlockAndContinueBanksTheScore()
    {
        shipFrame enemy = null;
        // The drone's kill scores 100; quitting afterwards ends the game, ranking F with rank icon
        // 14, no bonus, no items, no unlock and the fail label.
        Level level = Play(l => enemy = Enemy("Drone", new Vector3(0, 5, 0), Drone, Hover));
        int items = Items();
        FireUntil(() => enemy.explodeActive);
        level.pause.quitGame();
        Assert.True(Engine.RunUntil(() => level.results.gameObject.activeSelf));
        Engine.Frame();

        Assert.Equal("F", level.results.rankText);
        Assert.True(level.results.RankArea.transform.GetChild(14).gameObject.activeSelf);
        Assert.Equal(("100", "0", "100"), (Text(level.results.ScoreArea), Text(level.results.BonusArea), Text(level.results.TotalArea)));
        Assert.Equal(items, Items());
        Assert.False(SaveManager.PlayerController().IsLevelUnlock(LevelItem(2)));
        Assert.True(level.results.failLabel.activeSelf);
        Assert.False(level.results.completeLabel.activeSelf);

        // After 210 frames, pressing B leaves for the hangar with the 100 score banked as credits.
        Engine.RunUntil(() => false, 210);
        Press("B");
        Assert.True(Engine.RunUntil(() => Active(SceneIndex.UI_HANGER)));
        Assert.Equal(100, SaveManager.PlayerController().player.credits);
        NoExceptions();
    }

    [Fact]
    public void ClearingTheLastLevelGoesOnToTheCredits()
    {
        // The credits scene is registered first; levelID 9 and nextLevel 10 are set after the
        // results open, and pressing C then loads the credits.
        Screens.Scene(SceneIndex.CREDITS);
        Level level = BeatTheBoss(killTarget: 1, out int items);
        level.results.levelID = 9;
        level.results.nextLevel = 10;
        Engine.RunUntil(() => false, 210);
        Press("C");
        Assert.True(Engine.RunUntil(() => Active(SceneIndex.CREDITS)));
        NoExceptions();
    }
}
