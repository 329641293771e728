/*
 * The hangar and level select scenes as their Inspectors hold them (scene files are not written):
 * each with its own EventSystem (MASTER's goes with the first scene change) and the BlockLib of
 * block prefabs the ship previews read; the ship panels; the level map, grid, info and take-off
 * button; the tutorial's highlights and level select's quit-tutorial button; and the buttons'
 * persistent listeners.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public static class ShipScreens
{
    public sealed class HangarScene
    {
        public HangerController hangar;
        public Button levelSelect, confirmDelete;
    }

    public sealed class LevelSelectScene
    {
        public LevelController controller;
        public Button takeOff, back, quitTutorial;
    }

    /// <summary>The levels the map texture marks (red channel = level ID); the tutorial's 0 and the credits' 11 are not on it.</summary>
    public static readonly int[] MapLevels = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 };

    static GameObject Child(GameObject parent, string name, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        go.SetActive(active);
        return go;
    }

    static Button ButtonOn(GameObject parent, string name, UnityEngine.Events.UnityAction click)
    {
        Button button = Child(parent, name).AddComponent<Button>();
        button.onClick.AddListener(click);
        return button;
    }

    /// <summary>
    /// A new game saved with the three default ships; the tutorial it starts is stopped as loading a
    /// save stops it (TitleMenuController), and the player goes to the hangar.
    /// </summary>
    public static void NewGameInHangar()
    {
        SaveManager.SaveController().NewGame("Ace");
        TutorialController.StopState();
        MasterController.LoadSceneSingle(SceneIndex.UI_HANGER);
        Assert.True(Engine.RunUntil(() => WorldTest.Active(SceneIndex.UI_HANGER)), "hangar never loaded");
        Engine.Frame();
    }

    /// <summary>
    /// The "BlockLib" object: one prefab per catalogue entry (7 hulls, 12 systems, 19 weapons), each
    /// with its blank sprite; shields (systems 5-7) and the radar (weapon 7) flagged as in their prefabs.
    /// </summary>
    static void BlockLib()
    {
        blockLib lib = new GameObject("BlockLib").AddComponent<blockLib>();
        lib.HullBlocks = new Static_Block[7];
        lib.SystemBlocks = new system_block[12];
        lib.WeaponBlocks = new weapon_block[19];
        for (int i = 0; i < lib.HullBlocks.Length; i++) lib.HullBlocks[i] = Block<Static_Block>("Hull" + i);
        for (int i = 0; i < lib.SystemBlocks.Length; i++) lib.SystemBlocks[i] = Block<system_block>("System" + i);
        for (int i = 0; i < lib.WeaponBlocks.Length; i++) lib.WeaponBlocks[i] = Block<weapon_block>("Weapon" + i);
        for (int i = 5; i <= 7; i++) lib.SystemBlocks[i].isShield = true;
        lib.WeaponBlocks[7].radarStr = 1;
    }

    static T Block<T>(string name) where T : Component
    {
        GameObject prefab = Engine.Prefab(name, go => go.AddComponent<SpriteRenderer>().sprite = Sprite.Blank());
        return prefab.AddComponent<T>();
    }

    /// <summary>A ship preview: a shipStatus cloning an inactive block (hull image, then system and weapon images).</summary>
    static shipStatus Preview(GameObject parent)
    {
        shipStatus preview = Child(parent, "Preview").AddComponent<shipStatus>();
        preview.blockBlueprint = Engine.Prefab("Block", block =>
        {
            block.AddComponent<Image>();
            block.AddComponent<shipStatusBlock>();
            Child(block, "System", false).AddComponent<Image>();
            Child(block, "Weapon", false).AddComponent<Image>();
            block.SetActive(false);
        });
        return preview;
    }

    /// <summary>The hangar: three ship panels under Canvas/Ships, the error, delete and quit panels, and the buttons.</summary>
    public static HangarScene Hangar()
    {
        var scene = new HangarScene();
        Engine.RegisterScene((int)SceneIndex.UI_HANGER, () =>
        {
            new GameObject("EventSystem").AddComponent<EventSystem>();
            BlockLib();
            GameObject canvas = new GameObject("Canvas", typeof(Canvas), typeof(CanvasScaler));
            HangerController hangar = scene.hangar = canvas.AddComponent<HangerController>();
            GameObject ships = Child(canvas, "Ships");
            hangar.panels = new shipSelect[3];
            for (int i = 0; i < 3; i++) hangar.panels[i] = Panel(ships, i);
            for (int i = 0; i < 3; i++) hangar.panels[i].neightbours = new[] { hangar.panels[(i + 1) % 3], hangar.panels[(i + 2) % 3] };
            hangar.shipErrorPanel = Child(canvas, "ShipError", false);
            hangar.errorNotice = Child(hangar.shipErrorPanel, "Notice").AddComponent<Text>();
            hangar.deleteConfirm = Child(canvas, "DeleteConfirm", false);
            scene.confirmDelete = ButtonOn(hangar.deleteConfirm, "Confirm", hangar.deleteShip);
            scene.confirmDelete.onClick.AddListener(() => hangar.deleteConfirm.SetActive(false));
            hangar.quitTutorial = Child(canvas, "QuitTutorial", false);
            GameObject highlights = Child(canvas, "Hanger");
            Child(highlights, "Highlight-Edit", false);
            Child(highlights, "Highlight-Level", false);
            scene.levelSelect = ButtonOn(canvas, "LevelSelect", hangar.LoadLevelSelect);
            ButtonOn(canvas, "Shop", hangar.LoadShop);
            ButtonOn(canvas, "Back", hangar.BackToTitle);
        });
        return scene;
    }

    static shipSelect Panel(GameObject ships, int id)
    {
        GameObject panel = Child(ships, "Ship" + id);
        shipSelect select = panel.AddComponent<shipSelect>();
        select.selectedID = id;
        select.selectedGraphic = Child(panel, "Selected", false);
        select.selectedGraphicBad = Child(panel, "SelectedBad", false);
        select.shipRender = Preview(panel);
        select.cpuOut = Child(panel, "CPU").AddComponent<Text>();
        select.powerOut = Child(panel, "Power").AddComponent<Text>();
        select.thrustOut = Child(panel, "Thrust").AddComponent<Text>();
        select.manouveringOut = Child(panel, "Manouvering").AddComponent<Text>();
        select.radarIcon = Child(panel, "Radar");
        select.shieldIcon = Child(panel, "Shield");
        select.bombIcon = Child(panel, "Bomb");
        select.plasmaIcon = Child(panel, "Plasma");
        select.rocketIcon = Child(panel, "Rocket");
        select.laserIcon = Child(panel, "Laser");
        select.flakIcon = Child(panel, "Flak");
        select.orbIcon = Child(panel, "Orb");
        ButtonOn(panel, "Select", select.setSelected);
        ButtonOn(panel, "Edit", select.editShip);
        ButtonOn(panel, "Delete", select.deleteButton);
        return select;
    }

    /// <summary>A UI element that plays its sounds through AudioSourceLinkUI (no clips shipped: every slot empty).</summary>
    static void Sounds(GameObject go)
    {
        go.AddComponent<AudioSource>();
        go.AddComponent<AudioSourceLinkUI>().clips = new AudioClip[8];
    }

    /// <summary>
    /// Level select: LevelController with its map (a texture marking MapLevels), grid, info and ship
    /// info on one object, the selected ship's preview, and the Take off / Back buttons.
    /// </summary>
    public static LevelSelectScene LevelSelect()
    {
        var scene = new LevelSelectScene();
        Engine.RegisterScene((int)SceneIndex.UI_LEVEL_SELECT, () =>
        {
            new GameObject("EventSystem").AddComponent<EventSystem>();
            BlockLib();
            GameObject canvas = new GameObject("Canvas", typeof(Canvas), typeof(CanvasScaler));
            GameObject select = Child(canvas, "LevelSelect");

            LevelIndicatorMap map = select.AddComponent<LevelIndicatorMap>();
            map.map = new Texture2D(16, 4);
            Color32[] pixels = map.map.GetPixels32();
            foreach (int level in MapLevels) pixels[level] = new Color32((byte)level, 0, 0, 255);
            map.map.SetPixels32(pixels);
            map.image = Child(select, "Map").AddComponent<Image>();
            map.image.sprite = Sprite.Blank();
            map.image.rectTransform.sizeDelta = new Vector2(64, 64);
            map.indicatorParent = map.image.gameObject;
            map.indicatorPrefab = Engine.Prefab("Indicator", go =>
            {
                LevelIndicator indicator = go.AddComponent<LevelIndicator>();
                indicator.onGameObject = Child(go, "On", false);
                indicator.offGameObject = Child(go, "Off");
                Sounds(go);
            });

            LevelGrid grid = select.AddComponent<LevelGrid>();
            grid.grid = Child(select, "Grid");
            grid.tilePrefab = Engine.Prefab("Tile", go =>
            {
                LevelGridTile tile = go.AddComponent<LevelGridTile>();
                tile.frame = Child(go, "Frame").AddComponent<Image>();
                tile.icon = Child(go, "Icon").AddComponent<Image>();
                Sounds(go);
            });

            LevelInfo info = select.AddComponent<LevelInfo>();
            info.title = Child(select, "Title").AddComponent<Text>();
            info.image = Child(select, "Image").AddComponent<Image>();
            info.description = Child(select, "Description").AddComponent<Text>();

            ShipInfo ship = select.AddComponent<ShipInfo>();
            LevelController controller = scene.controller = select.AddComponent<LevelController>();
            controller.shipImage = Preview(select);
            controller.quitTutorial = Child(canvas, "QuitTutorial", false);
            scene.quitTutorial = ButtonOn(controller.quitTutorial, "Quit", controller.quitTutorial.AddComponent<TutorialSequencer>().endTutorial);
            scene.quitTutorial.onClick.AddListener(controller.quitTutorial.AddComponent<TutorialExit>().exit);
            Child(canvas, "Highlight-Level", false);
            ship.takeOff = scene.takeOff = ButtonOn(canvas, "TakeOff", controller.TakeOff);
            scene.back = ButtonOn(canvas, "Back", controller.BackToHanger);
        });
        return scene;
    }
}
