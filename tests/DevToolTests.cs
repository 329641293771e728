/*
 * Developer and kiosk tools: each tool built on the objects its scene holds (a developer's copy of
 * MASTER, a screen's canvas, the editor's file window, the kiosk's scenes) and run on its own input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Steamworks;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class DevToolTests : GameTest
{
    /// <summary>A developer's MASTER scene: the game's MASTER objects with the tool added to the object holder gives.</summary>
    static T DevMaster<T>(Func<GameObject> holder) where T : Component
    {
        // The tool is set inside the scene builder, so it stays null until StartScene has built
        // MASTER; the caller uses it at once.
        T tool = null;
        // Registering replaces the MASTER builder, so the tool is added in the same build, after
        // MasterScene.Build has made the game's master objects.
        Engine.RegisterScene((int)SceneIndex.MASTER, () =>
        {
            MasterScene.Build();
            tool = holder().AddComponent<T>();
        });
        Engine.StartScene((int)SceneIndex.MASTER);
        return tool;
    }


    static bool At(int scene) { return SceneManager.GetActiveScene().buildIndex == scene; }

    /// <summary>
    /// Collects every line sent to Debug.Sink while run executes. The finally restores the earlier
    /// sink even if run throws, so later logging does not keep going into this list.
    /// </summary>
    static List<string> Logged(Action run)
    {
        var lines = new List<string>();
        Action<string> sink = Debug.Sink;
        Debug.Sink = lines.Add;
        try { run(); }
        finally { Debug.Sink = sink; }
        return lines;
    }

    [Fact]
    public void MasterDevSetupMakesANewGameInItsOwnStorageThenLoadsIt()
    {
        NewGame(); // a player's save, kept in the game's own storage
        Restart();
        // With the tutorial start screen, MasterDevSetup makes a save named "New Game" with three
        // blueprints under storage key DEV_SK, apart from the player's save made above.
        Screens.Scene(SceneIndex.UI_START_TUTORIAL);
        DevMaster<MasterDevSetup>(() => new GameObject("DevSetup"));
        SaveLoadController save = SaveManager.SaveController();
        Assert.Equal("DEV_SK", save.GetStorage().key);
        SaveFileMeta made = save.GetAllMeta().Single();
        Assert.Equal("New Game", made.name);
        Assert.Equal(3, Player.blueprints.Count);
        Restart();

        Screens.Scene(SceneIndex.UI_HANGER);
        DevMaster<MasterDevSetup>(() => new GameObject("DevSetup"));
        Assert.True(Engine.RunUntil(() => Active(SceneIndex.UI_HANGER)));
        // In the second run the same file is loaded, compared by full path, and GetAllMeta still
        // holds only that one, so no second dev save was made.
        Assert.Equal(made.GetFileInfo().FullName, SaveManager.SaveController().current.meta.GetFileInfo().FullName);
        Assert.Single(SaveManager.SaveController().GetAllMeta());
        NoExceptions();
    }

    [Fact]
    public void LoadGameTesterListsTheScoresOfUnlockedLevelsFromANewThenALoadedGame()
    {
        Screens.Scene(SceneIndex.UI_START_TUTORIAL);
        LoadGameTester tester = DevMaster<LoadGameTester>(() => GameObject.Find("SaveManager"));
        // The Text is attached after DevMaster returns and checked after one Frame; a fresh game
        // lists nothing.
        tester.text = new GameObject("Scores").AddComponent<Text>();
        Engine.Frame();
        Assert.Equal("New Game", SaveManager.SaveController().current.name);
        Assert.Equal("", tester.text.text);

        // Only level 2 is unlocked, so the score added to level 3 does not show in the text.
        tester.UnlockLevel(2);
        tester.AddRandomScore(2);
        tester.AddRandomScore(3);
        PlayerLevel two = Saved().levelProgression.Single(l => l.levelID == 2);
        int score = two.highScore.score;
        // Score and last score are the same value. A score over 30000 counts as completed and any
        // other as failed, so 42000 gives "Completed : 1" and "Failed : 0", while 30000 gives 0
        // and 1.
        string shown = "Level 2 : " + score + "\nLast score : " + score + "\nCompleted : " + (score > 30000 ? 1 : 0) + "\nFailed : " + (score > 30000 ? 0 : 1) + "\n";
        Assert.Equal(shown, tester.text.text);
        Restart();

        // After a restart the hangar loads the save, and the same text means the scores were
        // stored.
        Screens.Scene(SceneIndex.UI_HANGER);
        tester = DevMaster<LoadGameTester>(() => GameObject.Find("SaveManager"));
        tester.text = new GameObject("Scores").AddComponent<Text>();
        Engine.Frame();
        Assert.Equal(shown, tester.text.text);
        NoExceptions();
    }

    [Fact]
    public void SaveDebuggerLogsTheSaveEventsAndAddsCreditsAndItems()
    {
        StartGame();
        SaveLoadController save = SaveManager.SaveController();
        SaveDebugger debug = null;
        Engine.Build(() =>
        {
            debug = new GameObject("SaveLog", typeof(Text)).AddComponent<SaveDebugger>();
            debug.saveload_controller = save;
            debug.dictionary = ItemFactory.Instance.FindDictionary<HullDictionary>();
            // onNewGameStart passes an argument that OnNewGameStart does not take, hence the
            // wrapping lambda.
            save.onNewGameStart.AddListener(_ => debug.OnNewGameStart());
            save.onNewGameEnd.AddListener(debug.OnNewGameEnd);
            save.onSaveStart.AddListener(debug.OnSaveStart);
            save.onSaveEnd.AddListener(debug.OnSaveEnd);
            save.onLoadStart.AddListener(debug.OnLoadStart);
            save.onLoadEnd.AddListener(debug.OnLoadEnd);
        });
        Text log = debug.GetComponent<Text>();
        Engine.Frame();
        Assert.Equal("Save not loaded", log.text);

        save.NewGame("Ace");
        // Each operation replaces the text with its start line and then its end line, and the end
        // line names the save.
        Assert.Equal("Creating new save file\nNew game created [Ace]", log.text);
        save.Save();
        Assert.Equal("Saving game [Ace]\nGame file saved [Ace]", log.text);
        save.Load(save.current.meta);
        Assert.Equal("Load start\nGame file loaded [Ace]", log.text);

        debug.AddCredit(250);
        Assert.Equal(250, Player.credits);
        debug.AddRandomItem();
        StackableItemInterface stack = Player.inventory.GetItemStacks().Single();
        // AddRandomItem adds one stack of 1 to 19 items drawn from the hull dictionary it was
        // given.
        Assert.InRange(stack.GetQuantity(), 1, 19);
        Assert.Contains(stack.GetItem().data, Enumerable.Range(0, debug.dictionary.ItemCount()).Select(debug.dictionary.Find));
        ItemDataInterface last = debug.dictionary.Find(debug.dictionary.ItemCount() - 1);
        // Within up to 200 further draws the dictionary's last item must come up, so the random
        // pick reaches the top ID.
        Assert.True(Enumerable.Range(0, 200).Any(_ =>
        {
            debug.AddRandomItem();
            return Player.inventory.GetItemStacks().Any(s => s.GetItem().data == last);
        }), "the last item never came up");
        NoExceptions();
    }

    [Fact]
    public void DialogTestersOpenTheirDialogs()
    {
        Screens.Scene(SceneIndex.UI_HANGER, canvas => new GameObject("EventSystem").AddComponent<EventSystem>());
        NewGame();
        Load(SceneIndex.UI_HANGER);

        DialogManagerTest tester = new GameObject("DialogTest").AddComponent<DialogManagerTest>();
        Assert.Contains(tester.GetRandomDialog(), DialogManager.instance.ListKeys());
        tester.OpenRandomDialog(false);
        DialogController panel = Object.FindObjectOfType<DialogController>();
        Assert.Equal("EditorStats", panel.GetCurrentSequence().title);
        // Runs 600 frames with no stop condition: a dialog opened with false stays open.
        Engine.RunUntil(() => false, 600);
        Assert.True(panel.gameObject.activeSelf);
        tester.OpenRandomDialog(true);
        // Opened with true, the dialog plays to its end on its own within 900 frames, hides the
        // panel and marks EditorStats complete.
        Assert.True(Engine.RunUntil(() => !panel.gameObject.activeSelf, 900), "the automatic dialog never ran to its end");
        Assert.True(DialogManager.IsDialogComplete("EditorStats"));

        StaticDialogTester list = null;
        Engine.Build(() =>
        {
            GameObject canvas = GameObject.Find("Canvas");
            list = MasterScene.Child<StaticDialogTester>(canvas, "DialogList");
            GameObject template = MasterScene.Child<Button>(list.gameObject, "NarratorIntro").gameObject;
            MasterScene.Child<Text>(template, "Label");
            template.SetActive(false);
            list.genericDialogPopup = MasterScene.DialogPanelPrefab();
            GameObject runners = new GameObject("Runners");
            list.dialogRunners = new[] { "BruceIntro", "BrianIntro" }.Select(key =>
            {
                DialogRunner runner = MasterScene.Child<DialogRunner>(runners, key);
                // Each runner's JSON comes from Resources under Dialog/ followed by its key.
                runner.jsonData = Resources.Load<TextAsset>("Dialog/" + key);
                return runner;
            }).ToList();
        });
        Engine.Frame();
        // GetComponentsInChildren skips inactive objects by default, so the hidden NarratorIntro
        // template is left out and only the two runner buttons are listed, in runner order.
        Assert.Equal(new[] { "BruceIntro", "BrianIntro" }, list.GetComponentsInChildren<Text>().Select(t => t.text));
        list.GetComponentsInChildren<Button>()[1].onClick.Invoke();
        // Button 1 belongs to BrianIntro, so its popup is found by that runner and must show
        // Brian's name.
        DialogController popup = Object.FindObjectsOfType<DialogController>().Single(c => c.dialogRunner == list.dialogRunners[1]);
        Assert.True(popup.gameObject.activeSelf);
        Assert.Equal("Brian", popup.characterName.text);
        NoExceptions();
    }

    [Fact]
    public void AchievementTesterStepsTheTestStatAndItemUnlockTestUnlocksASystem()
    {
        // Steam holds 4 before the game starts, and the tracker must have read that value before
        // the tester runs.
        SteamUserStats.SetStat("TEST_STAT", 4);
        NewGame();
        Load(SceneIndex.UI_HANGER);
        Assert.True(Engine.RunUntil(() => AchievementManager.instance.tracker?.GetStat(AchievementStatIndex.TEST_STAT).intValue == 4));
        AchievementTester achievements = new GameObject("AchievementTest").AddComponent<AchievementTester>();
        achievements.IncreseTestStat();
        achievements.IncreseTestStat();
        // Two increases take the stat from 4 to 6, and the next frame logs the line. One decrease
        // back to 5 logs nothing, and Steam then holds 5.
        Assert.Contains("Unlock some achivement here", Logged(() => Engine.Frame()));
        achievements.DecreaseTestStat();
        Assert.DoesNotContain("Unlock some achivement here", Logged(() => Engine.Frame()));
        SteamUserStats.GetStat("TEST_STAT", out int stored);
        Assert.Equal(5, stored);

        SystemDictionary systems = (SystemDictionary)ItemFactory.Instance.FindDictionary<SystemDictionary>();
        // No system starts unlocked, so the single unlock after one click comes from the button,
        // and it reaches the save.
        Assert.DoesNotContain(systems.items, i => Player.itemStates.IsUnlock(i));
        Button button = null;
        Engine.Build(() => button = new GameObject("UnlockTest", typeof(Button)).AddComponent<ItemUnlockTest>().GetComponent<Button>());
        Engine.Frame();
        button.onClick.Invoke();
        Assert.Single(systems.items, i => Saved().itemStates.IsUnlock(i));
        // As with the hulls, up to 200 clicks must reach the last system in the dictionary.
        Assert.True(Enumerable.Range(0, 200).Any(_ =>
        {
            button.onClick.Invoke();
            return Player.itemStates.IsUnlock(systems.items.Last());
        }), "the last system never came up");
        NoExceptions();
    }

    [Fact]
    public void ColorPickerTesterPaintsItsRendererAndLevelTestMarksTheMapsPixels()
    {
        ColorPickerTester paint = null;
        LevelTest map = null;
        Engine.Build(() =>
        {
            paint = new GameObject("ColorTest").AddComponent<ColorPickerTester>();
            paint.picker = new GameObject("Picker").AddComponent<ColorPicker>();
            paint.renderer = new GameObject("Swatch").AddComponent<SpriteRenderer>();

            Texture2D texture = new Texture2D(4, 2);
            Color32[] pixels = texture.GetPixels32();
            // Unity counts pixels row by row from the bottom left, so with a width of 4, index 1
            // is pixel (1,0) and index 6 is (2,1); only these two are given alpha 255.
            pixels[1].a = pixels[6].a = 255;
            texture.SetPixels32(pixels);
            GameObject canvas = new GameObject("Canvas", typeof(Canvas));
            Image image = MasterScene.Child<Image>(canvas, "Map");
            image.sprite = Sprite.Create(texture, new Rect(0, 0, 4, 2), Vector2.zero);
            image.rectTransform.sizeDelta = new Vector2(80, 20);
            map = image.gameObject.AddComponent<LevelTest>();
            map.map = texture;
            map.wrapper = MasterScene.Child<RectTransform>(canvas, "Markers").gameObject;
            map.indicatorPrefab = Engine.Prefab("Marker", go => go.AddComponent<Image>());
        });
        Engine.Frame();
        Assert.Equal(Color.white, paint.renderer.material.color);
        paint.picker.R = 0.25f;
        // The picker starts white; setting R alone repaints the swatch with G and B still at 1.
        Assert.Equal(new Color(0.25f, 1, 1), paint.renderer.material.color);

        // Skip(1) drops the wrapper's own RectTransform, which GetComponentsInChildren returns
        // first.
        Vector2[] marks = map.wrapper.GetComponentsInChildren<RectTransform>().Skip(1).Select(r => r.anchoredPosition).ToArray();
        // Each mark is its pixel's offset from the texture centre (2,1), times 10: (1-2, 0-1)
        // gives (-10,-10), and (2-2, 1-1) gives (0,0).
        Assert.Equal(new[] { new Vector2(-10, -10), new Vector2(0, 0) }, marks);
        NoExceptions();
    }

    [Fact]
    public void FileDiagListsTheDesignsInItsFolderAndLoadsThePickedOneIntoTheEditor()
    {
        builderCanvas canvas = EditorTests.Open();
        FileDiag files = null;
        Engine.Build(() =>
        {
            files = canvas.fileWindow.AddComponent<FileDiag>();
            // The folder listed is basePath followed by currentPath.
            files.basePath = "../Content/Ships/";
            files.currentPath = "Player/";
            files.contentArea = MasterScene.Child<VerticalLayoutGroup>(canvas.fileWindow, "Files").gameObject;
            files.CanvasUI = canvas;
            files.buttonPrefab = Engine.Prefab("FileButton", go =>
            {
                go.AddComponent<Button>();
                go.AddComponent<FileButton>();
                MasterScene.Child<Text>(go, "Label");
            });
        });
        canvas.toggleFileLoad(true);
        Engine.Frame();
        Engine.Frame();
        FileButton[] buttons = files.contentArea.GetComponentsInChildren<FileButton>();
        // The window lists one button for each design found there, compared here sorted by label.
        Assert.Equal(new[] { "Lancer", "Striker", "Warden" }, buttons.Select(b => b.label.text).OrderBy(n => n));

        buttons.Single(b => b.label.text == "Warden").pressed();
        // Pressing a file closes the window and loads the design: its name shows in shipInfo, and
        // the editor's serialized gridString equals that of Default3.ship.
        Assert.False(canvas.fileWindow.activeSelf);
        Assert.Equal("Warden", canvas.shipInfo.shipName.text);
        SimpleJSON.JSONNode warden = SimpleJSON.JSON.Parse(System.IO.File.ReadAllText(OSController.DefaultShipsPath() + "/Default3.ship"));
        Assert.Equal(warden["gridString"].Value, SimpleJSON.JSON.Parse(canvas.toString())["gridString"].Value);
        NoExceptions();
    }

    /// <summary>
    /// The kiosk's scenes: 0 the attract screen (title: cached score, access buttons), 1 the game left
    /// idle (gameTimeout back to 0), 2 the high scores (highscorelight: Fire1 back to 0); then a
    /// quitting timeout and a notice panel that hides itself (timeout).
    /// </summary>
    [Fact]
    public void KioskScreensLoadTheirScenesOnTheirButtonsAndTimeOutBack()
    {
        PlayerPrefs.SetInt("cachedScore", 4200);
        title attract = null;
        Engine.RegisterScene(0, () =>
        {
            // The Text named scorebox is where title writes the cached score, here 4200.
            MasterScene.Child<Text>(new GameObject("Canvas", typeof(Canvas)), "scorebox");
            attract = new GameObject("Title").AddComponent<title>();
        });
        gameTimeout idle = null;
        Engine.RegisterScene(1, () =>
        {
            idle = new GameObject("Timeout").AddComponent<gameTimeout>();
            idle.timeLimit = 5;
            idle.action = gameTimeout.behavior.SCENE_CHANGE;
            idle.sceneNumber = 0;
            idle.textClass = new GameObject("Countdown").AddComponent<Text>();
        });
        Engine.StartScene(0);
        Engine.Frame();
        Assert.Equal("4200", GameObject.Find("scorebox").GetComponent<Text>().text);
        // Holding S for 5 frames leaves the attract screen in place while allowAccess is false;
        // once it is true, the same held button loads scene 1.
        Input.SetButton("S", true);
        Engine.RunUntil(() => false, 5);
        Assert.True(At(0));
        attract.allowAccess = true;
        Assert.True(Engine.RunUntil(() => At(1)));
        Input.SetButton("S", false);

        Engine.Frame(2.5f);
        // At 2.5 s into a 5 s limit the countdown reads "2".
        Assert.Equal("2", idle.textClass.text);
        // SCENE_CHANGE with sceneNumber 0 sends the idle game back to the attract screen once the
        // limit runs out.
        Assert.True(Engine.RunUntil(() => At(0), 400), "the idle game never returned to the attract screen");

        Engine.RegisterScene(2, () => new GameObject("HighScores").AddComponent<highscorelight>());
        SceneManager.LoadScene(2);
        Engine.RunUntil(() => false, 5);
        Assert.True(At(2));
        Input.SetButton("Fire1", true);
        Assert.True(Engine.RunUntil(() => At(0)), "Fire1 never returned to the attract screen");
        Input.SetButton("Fire1", false);
        // A gameTimeout given only a 1 s limit, with its action left at the default, ends in a
        // quit request.
        Engine.Build(() => new GameObject("Quit").AddComponent<gameTimeout>().timeLimit = 1);
        Assert.True(Engine.RunUntil(() => Engine.QuitRequested, 90));

        GameObject notice = null, hint = null;
        timeout clock = null;
        Engine.Build(() =>
        {
            GameObject canvas = new GameObject("HUD", typeof(Canvas));
            hint = MasterScene.Child<Text>(canvas, "Hint").gameObject;
            hint.SetActive(false);
            notice = MasterScene.Child<Image>(canvas, "Notice").gameObject;
            notice.tag = "UIPanel";
            notice.AddComponent<InEffect>();
            clock = notice.AddComponent<timeout>();
            clock.duration = 2;
            clock.reactivate = new[] { hint };
        });
        Engine.Frame(1.5f);
        // reset at 1.5 s restarts the 2 s duration. At 3 s, which is 1.5 s after the reset, the
        // notice still shows. At 4 s, which is 2.5 s after it, the notice is hidden and hint is
        // active again.
        clock.reset();
        Engine.Frame(1.5f);
        Assert.True(notice.activeSelf);
        Engine.Frame(1f);
        Assert.False(notice.activeSelf);
        Assert.True(hint.activeSelf);
        NoExceptions();
    }
}
