/*
 * Test helpers: each test starts from an empty world (as a fresh start of the program), with no
 * saves and no prefs, and can start the game through the host's MASTER builder.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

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

    protected static void NoExceptions() { Assert.Empty(Engine.Exceptions); }
}
