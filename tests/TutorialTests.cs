/*
 * Tutorial: a new game through the title starts TutorialController at INTRO; each step waits
 * for its scene, opens its dialog, shows its highlight (a child of "/Canvas" named by graphicID)
 * and waits for the player's action on the object named by interactionID. The start scene holds
 * the "TutorialPrompt" (start / skip through TutorialSequencer); the tutorial's three levels need
 * no more than their scenes for the tutorial's own check (back in the hangar).
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static blockSelect.blockType;
using Step = TutorialController.TutorialStep;

public class TutorialTests : WorldTest
{
    static ShipScreens.HangarScene hangar;
    static ShipScreens.LevelSelectScene levelSelect;
    static Button start, skip;

    /// <summary>Every screen the tutorial passes, then a new game named on the title screen.</summary>
    static void NewGame()
    {
        Screens.Title(singleSave: true);
        Screens.Scene(SceneIndex.UI_START_TUTORIAL, canvas =>
        {
            new GameObject("EventSystem").AddComponent<EventSystem>();
            GameObject prompt = MasterScene.Child<TutorialSequencer>(canvas, "TutorialPrompt").gameObject;
            start = MasterScene.Child<Button>(prompt, "Start");
            start.onClick.AddListener(prompt.GetComponent<TutorialSequencer>().StartTutorial);
            start.onClick.AddListener(() => prompt.SetActive(false));
            skip = MasterScene.Child<Button>(prompt, "Skip");
            skip.onClick.AddListener(prompt.GetComponent<TutorialSequencer>().endTutorial);
        });
        hangar = ShipScreens.Hangar();
        levelSelect = ShipScreens.LevelSelect();
        EditorTests.EditorScene();
        Screens.Scene(SceneIndex.TUTORIAL);
        Screens.Scene(SceneIndex.TUTORIAL2);
        Screens.Scene(SceneIndex.TUTORIAL3);
        StartGame();
        NewGameAtTheTitle();
    }

    static void NewGameAtTheTitle()
    {
        TitleMenuController title = Object.FindObjectOfType<TitleMenuController>();
        title.storyButton.onClick.Invoke();
        title.NewGameButton.onClick.Invoke();
        Object.FindObjectOfType<PromptPopup>().confirmButton.onClick.Invoke();
    }

    static DialogController Dialog() { return Object.FindObjectOfType<DialogController>(); }

    /// <summary>Waits for the step and its dialog (if it has one), closes the dialog and waits for the step's highlight.</summary>
    static GameObject Shows(Step step, string dialog, string highlight = null)
    {
        Assert.True(Engine.RunUntil(() => TutorialController.GetCurrentStep() == step && (dialog == null || Dialog() != null)), "no dialog at " + step);
        if (dialog != null)
        {
            Assert.Equal(dialog, Dialog().GetCurrentSequence().title);
            Engine.Frame();
            Dialog().closeBtn.onClick.Invoke();
        }
        GameObject shown = highlight == null ? null : GameObject.Find("/Canvas").transform.Find(highlight).gameObject;
        Assert.True(Engine.RunUntil(() => shown == null || shown.activeSelf), highlight);
        Engine.RunUntil(() => false, 2);
        return shown;
    }

    static void Click(shipSelect panel, string button) { panel.transform.Find(button).GetComponent<Button>().onClick.Invoke(); }

    static int Owned<T>(int id) where T : ItemDataAbstract { return SaveManager.InventoryController().GetQuantityByID<T>(id); }

    /// <summary>The parts owned: hull 0 and wing 4, systems 0-3 and 8, plasma and rocket.</summary>
    static int[] Parts()
    {
        return new[] { Owned<HullData>(0), Owned<HullData>(4), Owned<SystemData>(0), Owned<SystemData>(1), Owned<SystemData>(2),
            Owned<SystemData>(3), Owned<SystemData>(8), Owned<EquipmentData>(0), Owned<EquipmentData>(1) };
    }

    static string ShipFile(int index) { return OSController.ShipSavePath() + SaveManager.PlayerController().player.blueprints[index]; }

    /// <summary>
    /// Plays the first stage: the intro and its prompt, the hangar (the first slot blanked to build
    /// on), the editor's hull, system, save and exit steps, and the hangar's way to level select.
    /// </summary>
    static void FirstStage()
    {
        NewGame();
        Shows(Step.INTRO, "Intro");
        Engine.RunUntil(() => false, 5);
        Assert.Equal(Step.INTRO, TutorialController.GetCurrentStep());
        start.onClick.Invoke();

        Shows(Step.HANGAR, "Hangar", "Hanger/Highlight-Edit");
        Assert.Equal(new[] { 3, 0, 1, 1, 1, 0, 0, 0, 0 }, Parts());
        shipSelect first = hangar.hangar.panels[0];
        Click(first, "Delete");
        hangar.confirmDelete.onClick.Invoke();
        Click(first, "Edit");

        Shows(Step.HULL_SELECT, "Hull_Select", "Highlight-Blocks");
        EditorTests.Part(HULL, 0).pressed();
        GameObject grid = Shows(Step.HULL_PLACE, "Hull_Place", "Highlight-Grid");
        Assert.False(GameObject.Find("/Canvas").transform.Find("Highlight-Blocks").gameObject.activeSelf);
        EditorTests.Cell(3, 2).isClicked();
        EditorTests.Cell(3, 3).isClicked();
        Engine.RunUntil(() => false, 5);
        Assert.Equal(Step.HULL_PLACE, TutorialController.GetCurrentStep());
        EditorTests.Cell(3, 4).isClicked();

        Shows(Step.SYS_SELECT, "Sys_Select", "Highlight-Blocks");
        Assert.False(grid.activeSelf);
        EditorTests.Part(SYSTEM, 0).pressed();
        Shows(Step.SYS_PLACE, "Sys_Place", "Highlight-Grid");
        EditorTests.Cell(3, 3).isClicked();
        EditorTests.Place(SYSTEM, 2, 3, 4);
        Engine.RunUntil(() => false, 5);
        Assert.Equal(Step.SYS_PLACE, TutorialController.GetCurrentStep());
        EditorTests.Place(SYSTEM, 1, 3, 2);

        Shows(Step.SAVE, "Save", "Highlight-Save");
        builderCanvas canvas = Object.FindObjectOfType<builderCanvas>();
        canvas.updateFile();
        Shows(Step.EXIT, "Exit", "Highlight-Exit");
        canvas.exitCheck();

        Shows(Step.HANGAR2, "Hangar2", "Hanger/Highlight-Level");
        hangar.levelSelect.onClick.Invoke();
        Shows(Step.LEVEL, "Level", "Highlight-Level");
    }

    /// <summary>Takes off from level select into the training level and returns to the hangar, as its results screen does when the player continues.</summary>
    static void TakeOff(SceneIndex level, Step game)
    {
        levelSelect.takeOff.onClick.Invoke();
        Assert.True(Engine.RunUntil(() => Active(level)));
        Assert.Equal(game, TutorialController.GetCurrentStep());
        MasterController.LoadSceneSingle(SceneIndex.UI_HANGER);
    }

    /// <summary>
    /// Plays the second stage with the parts Tutorial2.json gifts, beside the first stage's column:
    /// three hull blocks, two capacitors and a weapon mount on them, the plasma cannon on the mount;
    /// then save, exit and the hangar's way to level select.
    /// </summary>
    static void SecondStage()
    {
        Shows(Step.HULL_SELECT2, "Hull_Select2", "Highlight-Blocks");
        Assert.True(Active(SceneIndex.UI_EDITOR));
        Assert.Equal(new[] { 6, 0, 1, 1, 1, 2, 1, 1, 0 }, Parts());
        builderCanvas canvas = Object.FindObjectOfType<builderCanvas>();
        Assert.Equal(6, canvas.blockTotal);
        EditorTests.Part(HULL, 0).pressed();
        Shows(Step.HULL_PLACE2, "Hull_Place2", "Highlight-Grid");
        foreach (int y in new[] { 2, 3, 4 }) EditorTests.Cell(4, y).isClicked();

        Shows(Step.SYS_SELECT2, "Sys_Select2", "Highlight-Blocks");
        EditorTests.Part(SYSTEM, 3).pressed();
        Shows(Step.SYS_PLACE2, "Sys_Place2", "Highlight-Grid");
        EditorTests.Cell(4, 2).isClicked();
        EditorTests.Cell(4, 4).isClicked();
        EditorTests.Place(SYSTEM, 8, 4, 3);

        Shows(Step.EQ_SELECT, "Eq_Select", "Highlight-Blocks");
        EditorTests.Part(EQUIPMENT, 0).pressed();
        Shows(Step.EQ_PLACE, null, "Highlight-Grid");
        EditorTests.Cell(4, 3).isClicked();

        Shows(Step.SAVE2, "Save2", "Highlight-Save");
        canvas.updateFile();
        Shows(Step.EXIT2, "Exit2", "Highlight-Exit");
        canvas.exitCheck();
        Shows(Step.HANGAR3, "Hangar3", "Hanger/Highlight-Level");
        hangar.levelSelect.onClick.Invoke();
        Shows(Step.LEVEL2, "Level2", "Highlight-Level");
    }

    /// <summary>
    /// Plays the third stage with the parts Tutorial3.json gifts: wings and two hull blocks around the
    /// ship, a capacitor and a weapon mount on those blocks; the ship, ready with 22 blocks, is held
    /// short of the CPU the stage asks until the rocket launcher sits on the mount. Then save, exit
    /// and the hangar's way to level select.
    /// </summary>
    static void ThirdStage()
    {
        Shows(Step.WNG_SELECT, "Wng_Select", "Highlight-Blocks");
        Assert.Equal(new[] { 8, 5, 1, 1, 1, 3, 2, 1, 1 }, Parts());
        builderCanvas canvas = Object.FindObjectOfType<builderCanvas>();
        EditorTests.Part(WING, 4).pressed();
        Shows(Step.WNG_PLACE, null, "Highlight-Grid");
        foreach (var (x, y) in new[] { (2, 2), (5, 2), (2, 4), (5, 4) }) EditorTests.Cell(x, y).isClicked();
        EditorTests.Place(HULL, 0, 2, 3);
        EditorTests.Place(HULL, 0, 5, 3);
        EditorTests.Place(WING, 4, 1, 3);

        Shows(Step.SYS_SELECT3, "Sys_Select3", "Highlight-Blocks");
        EditorTests.Part(SYSTEM, 3).pressed();
        Shows(Step.SYS_PLACE3, null, "Highlight-Grid");
        EditorTests.Cell(2, 3).isClicked();
        EditorTests.Place(SYSTEM, 8, 5, 3);

        Shows(Step.EQ_SELECT2, "Eq_Select2", "Highlight-Blocks");
        EditorTests.Part(EQUIPMENT, 1).pressed();
        Shows(Step.EQ_PLACE2, null, "Highlight-Grid");
        Engine.RunUntil(() => false, 5);
        Assert.True(canvas.readyNotice.activeSelf && canvas.blockTotal == 22);
        Assert.Equal(Step.EQ_PLACE2, TutorialController.GetCurrentStep());
        EditorTests.Cell(5, 3).isClicked();

        Shows(Step.SAVE3, "Save3", "Highlight-Save");
        canvas.updateFile();
        Shows(Step.EXIT3, null, "Highlight-Exit");
        canvas.exitCheck();
        Shows(Step.HANGAR4, "Hangar4", "Hanger/Highlight-Level");
        hangar.levelSelect.onClick.Invoke();
        Shows(Step.LEVEL3, "Level3", "Highlight-Level");
    }

    [Fact]
    public void ANewGamePlaysTheTutorialThroughItsThreeEditorStagesAndTrainingLevels()
    {
        FirstStage();
        TakeOff(SceneIndex.TUTORIAL, Step.GAME);
        SecondStage();
        TakeOff(SceneIndex.TUTORIAL2, Step.GAME2);
        ThirdStage();
        TakeOff(SceneIndex.TUTORIAL3, Step.GAME3);

        Shows(Step.HANGAR5, "Hangar5");
        Assert.True(Engine.RunUntil(() => !TutorialController.IsTutorialActive()));
        Assert.Equal(Step.INIT, TutorialController.GetCurrentStep());
        Assert.Equal("BruceIntro_ex", Dialog().GetCurrentSequence().title);
        hangar.hangar.transform.Find("Back").GetComponent<Button>().onClick.Invoke();
        Assert.True(Engine.RunUntil(() => Active(SceneIndex.TITLE_SCREEN)));
        NoExceptions();
    }

    /// <summary>
    /// Quitting restores the first ship to the base default and loads the hangar, gifting the parts of
    /// the stages not yet given: the third from level select after the second stage, all three from the
    /// start prompt of a later new game.
    /// </summary>
    [Fact]
    public void QuittingRestoresTheDefaultShipGiftsTheStagesNotGivenAndLoadsTheHangar()
    {
        string baseDefault = string.Concat(File.ReadAllLines(Path.Combine(Application.dataPath, "Content/Ships/Player/BaseDefault.json")));
        FirstStage();
        TakeOff(SceneIndex.TUTORIAL, Step.GAME);
        SecondStage();
        levelSelect.back.onClick.Invoke();
        Engine.RunUntil(() => false, 5);
        Assert.True(Active(SceneIndex.UI_LEVEL_SELECT));
        Assert.True(levelSelect.controller.quitTutorial.activeSelf);

        levelSelect.quitTutorial.onClick.Invoke();
        Assert.True(Engine.RunUntil(() => Active(SceneIndex.UI_HANGER) && Object.FindObjectOfType<HangerController>() != null));
        Assert.False(TutorialController.IsTutorialActive());
        Assert.Equal(Step.INIT, TutorialController.GetCurrentStep());
        Assert.Equal(baseDefault, File.ReadAllText(ShipFile(0)));
        Assert.Equal(-1, PlayerPrefs.GetInt("TutorialStep"));
        Assert.Equal(new[] { 8, 5, 1, 1, 1, 3, 2, 1, 1 }, Parts());
        NoExceptions();

        hangar.hangar.transform.Find("Back").GetComponent<Button>().onClick.Invoke();
        Assert.True(Engine.RunUntil(() => Active(SceneIndex.TITLE_SCREEN)));
        new GameObject("EventSystem").AddComponent<EventSystem>();
        NewGameAtTheTitle();
        Shows(Step.INTRO, "Intro");
        skip.onClick.Invoke();
        Assert.True(Engine.RunUntil(() => Active(SceneIndex.UI_HANGER) && Object.FindObjectOfType<HangerController>() != null));
        Assert.False(TutorialController.IsTutorialActive());
        Assert.Equal(baseDefault, File.ReadAllText(ShipFile(0)));
        Assert.Equal(new[] { 8, 5, 1, 1, 1, 3, 2, 1, 1 }, Parts());
        NoExceptions();
    }

    [Fact]
    public void WhileItRunsOnlyTheStepsOwnAndNextScenesLoad()
    {
        NewGame();
        Shows(Step.INTRO, "Intro");
        start.onClick.Invoke();
        Shows(Step.HANGAR, "Hangar", "Hanger/Highlight-Edit");

        foreach (string button in new[] { "Back", "Shop", "LevelSelect" })
        {
            hangar.hangar.transform.Find(button).GetComponent<Button>().onClick.Invoke();
            Engine.RunUntil(() => false, 5);
            Assert.True(Active(SceneIndex.UI_HANGER), button);
        }
        Click(hangar.hangar.panels[1], "Edit");
        Assert.True(Engine.RunUntil(() => Active(SceneIndex.UI_EDITOR)));

        TutorialController.StopState();
        MasterController.LoadSceneSingle(SceneIndex.UI_SHOP_MENU);
        Assert.True(Engine.RunUntil(() => Active(SceneIndex.UI_SHOP_MENU)));
        NoExceptions();
    }
}
