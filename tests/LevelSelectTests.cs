/*
 * Opens level select from a new game, with chosen levels unlocked and the first ship selected. It
 * checks the map's tiles, indicators, level info and briefing dialogs. It also covers taking off
 * to a mission and to the endless level, going back to the hangar, and the hint shown after a
 * finished briefing.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class LevelSelectTests : WorldTest
{
    /// <summary>A new game in the hangar, the levels given unlocked as finishing their previous ones does, the first ship picked and level select opened.</summary>
    static ShipScreens.LevelSelectScene Open(params int[] unlocked)
    {
        // Both scenes are obtained before the game starts, so the test can press the hangar's
        // buttons and then read the level select objects.
        ShipScreens.HangarScene hangar = ShipScreens.Hangar();
        ShipScreens.LevelSelectScene scene = ShipScreens.LevelSelect();
        StartGame();
        ShipScreens.NewGameInHangar();
        LevelDictionary levels = (LevelDictionary)ItemFactory.Instance.FindDictionary<LevelDictionary>();
        // Each level is unlocked through the player controller, using the item the level
        // dictionary holds for that id.
        foreach (int id in unlocked) SaveManager.PlayerController().UnlockLevel(levels.items[id]);
        hangar.hangar.panels[0].transform.Find("Select").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        hangar.levelSelect.onClick.Invoke();
        Assert.True(Engine.RunUntil(() => Active(SceneIndex.UI_LEVEL_SELECT)));
        // One more frame passes after the scene turns active, before its tiles are read.
        Engine.Frame();
        return scene;
    }

    static LevelGridTile Tile(ShipScreens.LevelSelectScene scene, int id) { return scene.controller.GetComponentsInChildren<LevelGridTile>().Single(t => t.data.GetID() == id); }

    /// <summary>
    /// Passing true includes inactive indicators, which locked levels have.
    /// </summary>
    static LevelIndicator Indicator(ShipScreens.LevelSelectScene scene, int id) { return scene.controller.GetComponentsInChildren<LevelIndicator>(true).Single(i => i.levelData.GetID() == id); }

    static PointerEventData Pointer() { return new PointerEventData(EventSystem.current); }

    /// <summary>
    /// Collects the title of the sequence each dialog controller currently holds.
    /// </summary>
    static string[] Dialogs() { return Object.FindObjectsOfType<DialogController>().Select(d => d.GetCurrentSequence().title).ToArray(); }

    [Fact]
    public void ANewGameShowsLevelOneWithItsBriefingAndTakesOffToIt()
    {
        ShipScreens.LevelSelectScene scene = Open();

        // The chosen first ship's preview draws 18 blocks, as it does in the hangar.
        Assert.Equal(18, scene.controller.shipImage.GetComponentsInChildren<shipStatusBlock>().Length);
        // Filtering MapLevels and getting the whole list back means every id passes. Only level
        // 1's indicator is shown, and only level 1 is unlocked.
        Assert.Equal(ShipScreens.MapLevels, ShipScreens.MapLevels.Where(id => Indicator(scene, id).gameObject.activeSelf == (id == 1)));
        Assert.Equal(ShipScreens.MapLevels, ShipScreens.MapLevels.Where(id => Tile(scene, id).isLocked == (id != 1)));

        // Picking level 1 fills the level info, lights its indicator, enables take-off and starts
        // its briefing.
        Tile(scene, 1).OnPointerClick(Pointer());
        LevelInfo info = scene.controller.GetComponent<LevelInfo>();
        Assert.Equal(new[] { "Level 1", "Mission 1." }, new[] { info.title.text, info.description.text });
        Assert.True(Indicator(scene, 1).onGameObject.activeSelf);
        Assert.True(scene.takeOff.interactable);
        Assert.Contains("BruceMission1", Dialogs());

        scene.takeOff.onClick.Invoke();
        Assert.True(Engine.RunUntil(() => Active(SceneIndex.LEVEL1)));
        NoExceptions();
    }

    [Fact]
    public void ALockedLevelCannotBePickedAndBackReturnsToTheHangar()
    {
        ShipScreens.LevelSelectScene scene = Open();

        Tile(scene, 2).OnPointerClick(Pointer());
        // A locked tile leaves the level info blank and starts no briefing.
        Assert.Equal("", scene.controller.GetComponent<LevelInfo>().title.text);
        Assert.DoesNotContain("BruceMission2", Dialogs());
        scene.back.onClick.Invoke();
        Assert.True(Engine.RunUntil(() => Active(SceneIndex.UI_HANGER)));
    }

    // Picked on the map: a mission loads its LEVELn scene, the endless level (10) loads ENDLESS
    // and has no briefing.
    [Theory]
    [InlineData(9, SceneIndex.LEVEL9, true)]
    [InlineData(10, SceneIndex.ENDLESS, false)]
    public void TakeOffLoadsThePickedLevel(int id, SceneIndex level, bool briefing)
    {
        // Opening with the level unlocked shows its indicator, and clicking the indicator makes
        // that level's tile the active one.
        ShipScreens.LevelSelectScene scene = Open(id);

        Assert.True(Indicator(scene, id).gameObject.activeSelf);
        Indicator(scene, id).OnPointerClick(Pointer());
        // Only missions start a "BruceMission" briefing; the endless level starts none.
        Assert.Equal(briefing, Dialogs().Contains("BruceMission" + id));
        Assert.Same(Tile(scene, id), scene.controller.GetComponent<LevelGrid>().activeTile);
        scene.takeOff.onClick.Invoke();
        Assert.True(Engine.RunUntil(() => Active(level)));
        NoExceptions();
    }

    [Fact]
    public void AFinishedBriefingGivesWayToTheHint()
    {
        ShipScreens.LevelSelectScene scene = Open();
        DialogRunner briefing = DialogManager.instance.FindDialog("BruceMission1");
        // Completing the briefing's sequence marks it done before level 1 is picked.
        SaveManager.PlayerController().CompleteDialog(briefing.currentSequence);

        Tile(scene, 1).OnPointerClick(Pointer());
        // BruceIntro2 is left out of the comparison, so the hint is the only other dialog.
        Assert.Equal(new[] { "ShannaMission1" }, Dialogs().Where(d => d != "BruceIntro2"));
    }
}
