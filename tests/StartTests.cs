/*
 * Starts the game and checks that the title screen loads, the Save folder holds files, no save is
 * selected and an AchievementManager exists.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests : WorldTest
{
    [Fact]
    public void MasterSceneLoadsTheTitleScreenAndOpensSaveStorage()
    {
        StartGame();

        Assert.True(IsLoaded(SceneIndex.TITLE_SCREEN));
        Assert.NotEmpty(Directory.GetFiles(Path.Combine(Application.dataPath, "Save")));
        Assert.True(SaveManager.SaveController().IsEmpty());
        Assert.True(SingletonMonoBehavior<AchievementManager>.HasInstance());
        NoExceptions();
    }
}
