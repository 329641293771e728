/*
 * Drives the hangar screen after a new game. It covers the three ship previews drawn from the
 * player's blueprint files, selecting a slot and the PlayerPrefs keys that selection writes, and
 * deleting a ship back to the blank design. It also covers the design checks that refuse an
 * invalid ship with a notice, and the buttons that load other screens. Each test opens the hangar
 * through the same helper and presses buttons by invoking their click events directly.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class HangarTests : WorldTest
{
    static ShipScreens.HangarScene Open()
    {
        // The returned scene object is where tests read the panels, confirm buttons and level
        // select button.
        ShipScreens.HangarScene scene = ShipScreens.Hangar();
        StartGame();
        ShipScreens.NewGameInHangar();
        return scene;
    }

    /// <summary>
    /// Joins the ship save path to the blueprint file name stored for that slot, with no separator
    /// added.
    /// </summary>
    static string ShipFile(int index) { return OSController.ShipSavePath() + SaveManager.PlayerController().player.blueprints[index]; }

    /// <summary>
    /// A preview's drawn size is its count of shipStatusBlock children, so an empty preview counts
    /// 0.
    /// </summary>
    static int Drawn(shipStatus preview) { return preview.GetComponentsInChildren<shipStatusBlock>().Length; }

    static void Click(shipSelect panel, string button) { panel.transform.Find(button).GetComponent<UnityEngine.UI.Button>().onClick.Invoke(); }

    [Fact]
    public void PreviewsDrawTheShipFilesAndSelectingOneOpensLevelSelect()
    {
        ShipScreens.HangarScene scene = Open();
        shipSelect[] panels = scene.hangar.panels;

        Assert.Equal(new[] { 18, 20, 20 }, panels.Select(p => Drawn(p.shipRender)));
        // A negative x scale shows that this child of the first preview is drawn mirrored.
        Assert.Equal(new Vector3(-1, 1, 1), panels[0].shipRender.transform.GetChild(38).localScale);
        Click(panels[1], "Select");
        // Selecting a panel records its slot, its blueprint file name and whether the design
        // passed the checks.
        Assert.Equal(1, PlayerPrefs.GetInt("ShipSelected"));
        Assert.Equal(SaveManager.PlayerController().player.blueprints[1], PlayerPrefs.GetString("ShipFile"));
        Assert.Equal(1, PlayerPrefs.GetInt("ShipValid"));
        Assert.Equal(new[] { false, true, false }, panels.Select(p => p.selectedGraphic.activeSelf));
        Assert.Equal(new[] { "143", "20" }, new[] { panels[1].cpuOut.text, panels[1].thrustOut.text });
        // The five icons are compared in the order rocket, laser, bomb, plasma, radar.
        Assert.Equal(new[] { true, true, true, false, false }, new[] { panels[1].rocketIcon, panels[1].laserIcon, panels[1].bombIcon, panels[1].plasmaIcon, panels[1].radarIcon }.Select(i => i.activeSelf));

        scene.levelSelect.onClick.Invoke();
        Assert.True(Engine.RunUntil(() => Active(SceneIndex.UI_LEVEL_SELECT)));
        NoExceptions();
    }

    [Fact]
    public void DeleteBlanksTheShipWhichThenKeepsLevelSelectShut()
    {
        ShipScreens.HangarScene scene = Open();
        shipSelect panel = scene.hangar.panels[2];

        // Delete also selects the slot, and it opens the confirmation before anything is erased.
        Click(panel, "Delete");
        Assert.Equal(2, PlayerPrefs.GetInt("ShipSelected"));
        Assert.True(scene.hangar.deleteConfirm.activeSelf);
        scene.confirmDelete.onClick.Invoke();
        Engine.Frame();
        // The blank design is compared with its line breaks removed, because the deleted ship's
        // file is expected to hold that text on one line.
        Assert.Equal(string.Concat(File.ReadAllLines(OSController.DefaultShipsPath() + "/Blank.json")), File.ReadAllText(ShipFile(2)));
        Assert.Equal(0, Drawn(panel.shipRender));

        Click(panel, "Select");
        Assert.Equal(0, PlayerPrefs.GetInt("ShipValid"));
        Assert.True(panel.selectedGraphicBad.activeSelf);
        scene.levelSelect.onClick.Invoke();
        // Ten frames give a scene load the chance to start, so the hangar still being active shows
        // the blank ship was refused.
        Engine.RunUntil(() => false, 10);
        Assert.True(Active(SceneIndex.UI_HANGER));
        Assert.True(scene.hangar.shipErrorPanel.activeSelf);
        Assert.Equal("No Design Selected", scene.hangar.errorNotice.text);
        NoExceptions();
    }

    // Each design rule the preview checks, broken by taking one kind of system off the first ship:
    // thrusters (2), the core processor (0, the CPU supply) or the reactor (1, the power supply).
    [Theory]
    [InlineData("2", "\nNo Engines Attached to Ship")]
    [InlineData("0", "\nInsufficient Computer Strength")]
    [InlineData("1", "\nInsufficient Ship Power")]
    public void AnInvalidDesignIsRefusedWithItsNotice(string system, string notice)
    {
        ShipScreens.HangarScene scene = Open();
        SimpleJSON.JSONNode ship = SimpleJSON.JSON.Parse(File.ReadAllText(ShipFile(0)));
        // Matching entries are emptied rather than removed, so the others keep their positions.
        // With system "2", a list "0,1,2,2" becomes "0,1,,".
        ship["systemString"] = string.Join(",", ship["systemString"].Value.Split(',').Select(s => s == system ? "" : s));
        File.WriteAllText(ShipFile(0), ship.ToString());
        // Reloading the hangar makes it read the edited file.
        MasterController.LoadSceneSingle(SceneIndex.UI_HANGER);
        Engine.RunUntil(() => false, 5);
        Assert.Equal(0, PlayerPrefs.GetInt("ShipValid"));  // the selected ship, as the hangar opens

        Click(scene.hangar.panels[0], "Select");
        Assert.Equal(0, PlayerPrefs.GetInt("ShipValid"));
        // The notice is stored with a leading newline, and pressing level select shows that same
        // text.
        Assert.Equal(notice, PlayerPrefs.GetString("InvalidNotice"));
        scene.levelSelect.onClick.Invoke();
        Assert.Equal(notice, scene.hangar.errorNotice.text);
    }

    [Theory]
    [InlineData("Ships/Ship2/Edit", SceneIndex.UI_EDITOR)]
    [InlineData("Shop", SceneIndex.UI_SHOP_MENU)]
    [InlineData("Back", SceneIndex.TITLE_SCREEN)]
    public void TheButtonsLoadTheirScreens(string button, SceneIndex screen)
    {
        ShipScreens.HangarScene scene = Open();

        scene.hangar.transform.Find(button).GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        Assert.True(Engine.RunUntil(() => Active(screen)));
        // The Edit button on the third ship selects slot 2 before opening the editor. Shop and
        // Back leave the slot at 0.
        Assert.Equal(screen == SceneIndex.UI_EDITOR ? 2 : 0, PlayerPrefs.GetInt("ShipSelected"));
    }
}
