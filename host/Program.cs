/*
 * The start: the engine's part for the game. Loads the MASTER scene, runs frames until the game
 * has loaded the title screen (or quits), printing the game's log, and exits.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static int Main(string[] args)
    {
        MasterScene.Start();
        bool title = Engine.RunUntil(() => Engine.QuitRequested || SceneManager.GetSceneByBuildIndex((int)SceneIndex.TITLE_SCREEN).isLoaded);
        Engine.Frame();
        Console.WriteLine(title ? "Title screen loaded." : "The title screen did not load.");
        return title && Engine.Exceptions.Count == 0 ? 0 : 1;
    }
}
