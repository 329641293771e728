/*
 * Test helpers: each test starts from an empty world (as a fresh start of the program), with no
 * saves and no prefs, and can start the game through the host's MASTER builder, make a new game and
 * continue it into the hangar.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

[CollectionDefinition("world", DisableParallelization = true)]
public class WorldCollection { }

[Collection("world")]
public abstract class WorldTest : IDisposable
{
    protected WorldTest()
    {
        Restart(wipe: true);
        string save = Path.Combine(Application.dataPath, "Save");
        if (Directory.Exists(save)) Directory.Delete(save, true);
    }

    public void Dispose() { Restart(wipe: true); }

    /// <summary>Ends the running program: the world is emptied and static state goes with the process.</summary>
    protected static void Restart(bool wipe = false)
    {
        Engine.Reset(wipe);
        typeof(SaveLoadController).GetField("storage", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Steamworks.SteamAPI.Reset();
    }

    /// <summary>Starts the game as the player does and runs frames until the title screen is up.</summary>
    protected static void StartGame()
    {
        MasterScene.Start();
        Assert.True(Engine.RunUntil(() => IsLoaded(SceneIndex.TITLE_SCREEN)), "title screen never loaded");
    }

    protected static bool IsLoaded(SceneIndex index) { return SceneManager.GetSceneByBuildIndex((int)index).isLoaded; }

    /// <summary>A new game made at the title, then continued into the hangar after a restart.</summary>
    protected static void NewGameInTheHangar()
    {
        Screens.Title(singleSave: true);
        Screens.Scene(SceneIndex.UI_START_TUTORIAL);
        StartGame();
        TitleMenuController title = Object.FindObjectOfType<TitleMenuController>();
        title.storyButton.onClick.Invoke();
        title.NewGameButton.onClick.Invoke();
        Object.FindObjectOfType<PromptPopup>().confirmButton.onClick.Invoke();
        Assert.True(Engine.RunUntil(() => Active(SceneIndex.UI_START_TUTORIAL)));
        Restart();
        Continue();
    }

    /// <summary>The title's Load: the latest save continued into the hangar.</summary>
    protected static void Continue()
    {
        Screens.Title(singleSave: true);
        Screens.Scene(SceneIndex.UI_HANGER, canvas => new GameObject("EventSystem").AddComponent<EventSystem>());
        StartGame();
        Object.FindObjectOfType<TitleMenuController>().LoadGameButton.onClick.Invoke();
        Assert.True(Engine.RunUntil(() => Active(SceneIndex.UI_HANGER)));
    }

    public static bool Active(SceneIndex index) { return SceneManager.GetActiveScene().buildIndex == (int)index; }

    protected static void NoExceptions() { Assert.Empty(Engine.Exceptions); }
}
