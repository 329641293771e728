/*
 * Ship editor: the UI_EDITOR scene built as its Inspector holds it (MainCanvas with its cell
 * prefab, BlockLib with the block prefabs, the five palettes, stats, notices, colour picker and
 * presets, its EventSystem and the tutorial's highlights), opened on the design the hangar
 * selected and driven by the player's clicks.
 */
using System;
using System.IO;
using System.Linq;
using SimpleJSON;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using static blockSelect.blockType;

/// <summary>
/// Each test starts with Open, which builds the editor scene, starts a new game with a fixed stock
/// of parts and loads the editor on blueprint 1. Cell, Part, Place and Click then act on the live
/// cells, and Saved and At read back the written JSON file.
/// </summary>
public class EditorTests : WorldTest
{
    /// <summary>
    /// Finds or creates the named child through MasterScene.Child and sets its active flag.
    /// Notices, highlights and part layers start inactive so the editor can show them later.
    /// </summary>
    static T Child<T>(GameObject parent, string name, bool active = true) where T : Component
    {
        T c = MasterScene.Child<T>(parent, name);
        c.gameObject.SetActive(active);
        return c;
    }

    /// <summary>Gives each Text field of a stats panel its own child Text.</summary>
    static T Texts<T>(T panel) where T : Component
    {
        // Reflection over the public Text fields: each gets a child named after its field, for
        // example a field CPU gets a child "CPU".
        foreach (var f in typeof(T).GetFields().Where(f => f.FieldType == typeof(Text)))
            f.SetValue(panel, Child<Text>(panel.gameObject, f.Name));
        return panel;
    }

    /// <summary>A block prefab as the level uses it: a sprite and its block script with Inspector flags.</summary>
    static T Block<T>(string name, int i, Action<T, int> set) where T : Component
    {
        // The prefab is named by kind and index, such as "Hull4", and set receives that index so
        // flags can depend on position.
        return Engine.Prefab(name + i, go =>
        {
            go.AddComponent<SpriteRenderer>().sprite = Sprite.Blank();
            set(go.AddComponent<T>(), i);
        }).GetComponent<T>();
    }

    internal static void EditorScene()
    {
        // The cell prefab's seven part images are created inactive in the listed order.
        GameObject cell = Engine.Prefab("Cell", go =>
        {
            go.AddComponent<Image>();
            builderCell c = go.AddComponent<builderCell>();
            foreach (string part in new[] { "Block", "System", "Weapon", "Hover", "Error", "Facing", "Fitting" })
                Child<Image>(go, part, false);
            // Index 4 relies on that creation order, making the errorLight the "Error" image.
            c.errorLight = go.transform.GetChild(4).gameObject;
        });
        // Template each palette clones for its buttons: an icon, a count text and a hidden
        // highlight.
        GameObject template = Engine.Prefab("BlockButton", go =>
        {
            blockButton b = go.AddComponent<blockButton>();
            b.graphicTarget = Child<Image>(go, "Icon");
            Child<Text>(go, "Count");
            b.highlight = Child<Image>(go, "Highlight", false).gameObject;
        });
        Screens.Scene(SceneIndex.UI_EDITOR, root =>
        {
            new GameObject("EventSystem").AddComponent<EventSystem>();
            // Tutorial highlight images, created inactive.
            foreach (string highlight in new[] { "Highlight-Blocks", "Highlight-Grid", "Highlight-Save", "Highlight-Exit" })
                Child<Image>(root, highlight, false);
            blockLib lib = Child<blockLib>(root, "BlockLib");
            // Seven hull prefabs, with indexes 4 to 6 flagged as wings.
            lib.HullBlocks = Enumerable.Range(0, 7).Select(i => Block<Static_Block>("Hull", i, (b, n) => b.isWing = n >= 4)).ToArray();
            // Twelve system prefabs: index 0 is the core, 5 to 7 are shields and 8 to 10 are
            // fittings.
            lib.SystemBlocks = Enumerable.Range(0, 12).Select(i => Block<system_block>("System", i, (b, n) =>
            {
                b.isCore = n == 0;
                b.isShield = n >= 5 && n <= 7;
                b.isFitting = n >= 8 && n <= 10;
            })).ToArray();
            // Nineteen weapon prefabs; only index 7 gets radarStr 1, and 8, 9, 10, 11 and 16 are
            // bombs.
            lib.WeaponBlocks = Enumerable.Range(0, 19).Select(i => Block<weapon_block>("Weapon", i, (b, n) =>
            {
                b.radarStr = n == 7 ? 1 : 0;
                b.bomb = new[] { 8, 9, 10, 11, 16 }.Contains(n);
            })).ToArray();

            HullBlockData stats = Texts(Child<HullBlockData>(root, "BlockStats"));
            stats.icon = Child<Image>(stats.gameObject, "Icon");
            // Fifteen inactive icons; the stats test expects the picked thruster to switch on the
            // one at index 5.
            stats.blockIcons = Enumerable.Range(0, 15).Select(i => Child<Image>(stats.gameObject, "Icon" + i, false).gameObject).ToArray();
            ShipData ship = Texts(Child<ShipData>(root, "ShipStats"));
            ship.shipName = Child<InputField>(ship.gameObject, "Name");

            GameObject frame = Child<Image>(root, "Frame").gameObject;
            ((RectTransform)frame.transform).sizeDelta = new Vector2(512, 512);
            builderCanvas canvas = Child<builderCanvas>(frame, "MainCanvas");
            ((RectTransform)canvas.transform).sizeDelta = new Vector2(512, 512);
            canvas.cell = cell;
            canvas.blockData = lib;
            canvas.hullInfo = stats;
            canvas.shipInfo = ship;
            // Wires the listeners as the Inspector would: editing the name calls updateName, and
            // changing the size dropdown calls resizeCanvas.
            ship.shipName.onValueChanged.AddListener(_ => canvas.updateName());
            canvas.shipSize = Child<Dropdown>(root, "ShipSize");
            canvas.shipSize.onValueChanged.AddListener(_ => canvas.resizeCanvas());
            // Each of the eleven names must match a public builderCanvas field exactly; otherwise
            // GetField returns null and SetValue throws a NullReferenceException.
            foreach (string notice in new[] { "cpuMissingNotice", "readyNotice", "cpuNotice", "powerNotice", "looseNotice", "thrustNotice", "exitConfirm", "noFitting", "noHull", "fileWindow", "newWindow" })
                typeof(builderCanvas).GetField(notice).SetValue(canvas, Child<Image>(root, notice, false).gameObject);
            // The new-window button that starts a blank 8 by 8 grid on this canvas.
            newButton blank = Child<newButton>(canvas.newWindow, "New8x8");
            blank.gridSize = 8;
            blank.canvasUI = canvas;
            // The only builderButton in the scene, so FindObjectOfType<builderButton> in the tests
            // returns it.
            builderButton erase = Child<builderButton>(root, "Erase");
            erase.assignedChar = 'e';
            erase.canvas = canvas.gameObject;

            ColorPicker picker = Child<ColorPicker>(root, "Picker 2.0");
            root.AddComponent<Image>();
            canvas.colorBox = Child<Image>(root, "ColorBox");
            // The colour box carries a ColorImage linked to the same picker that the presets use.
            canvas.colorBox.gameObject.AddComponent<ColorImage>().picker = picker;
            ColorPresets presets = Child<ColorPresets>(root, "Presets");
            presets.picker = picker;
            presets.parentScript = canvas;

            blockTypeSelect tabs = Child<blockTypeSelect>(root, "BlockTypes");
            // One palette per blockType value, each named after its value under the tabs object;
            // only HULL starts active.
            GameObject[] palettes = ((blockSelect.blockType[])Enum.GetValues(typeof(blockSelect.blockType))).Select(type =>
            {
                blockSelect palette = Child<blockSelect>(tabs.gameObject, type.ToString(), type == blockSelect.blockType.HULL);
                palette.childType = type;
                palette.buttonTemplate = template;
                return palette.gameObject;
            }).ToArray();
            // Indexing by the cast value assumes each blockType value equals its position in
            // GetValues, which sorts by value.
            tabs.HullButtons = palettes[(int)HULL];
            tabs.WingButtons = palettes[(int)WING];
            tabs.SystemButtons = palettes[(int)SYSTEM];
            tabs.EquipmentButtons = palettes[(int)EQUIPMENT];
            tabs.DecorationButtons = palettes[(int)DECORATION];
        });
    }

    static void Give<T>(int id, int quantity) where T : ItemDictionaryAbstract
    {
        // Finds the item data by id in dictionary T, creates an item from it and merges the given
        // quantity into the inventory.
        ItemDataInterface data = ItemFactory.Instance.FindDictionary<T>().Find(id);
        SaveManager.InventoryController().AddMerge(ItemFactory.Instance.Create(data), quantity);
    }

    /// <summary>
    /// A new game (its tutorial stopped as loading a save stops it) owning spare parts, then the
    /// hangar's selection of the second design and its Edit button.
    /// </summary>
    internal static builderCanvas Open(Action<Player> before = null)
    {
        // The title, tutorial, hangar and editor scenes are all registered before the game starts.
        Screens.Title(singleSave: true);
        Screens.Scene(SceneIndex.UI_START_TUTORIAL);
        Screens.Scene(SceneIndex.UI_HANGER);
        EditorScene();
        StartGame();
        TitleMenuController title = Object.FindObjectOfType<TitleMenuController>();
        // Story, then New Game, then the name prompt confirmed with "Ace".
        title.storyButton.onClick.Invoke();
        title.NewGameButton.onClick.Invoke();
        PromptPopup prompt = Object.FindObjectOfType<PromptPopup>();
        prompt.input.text = "Ace";
        prompt.confirmButton.onClick.Invoke();
        Assert.True(Engine.RunUntil(() => IsLoaded(SceneIndex.UI_START_TUTORIAL)));
        TutorialController.StopState();

        // Fixed stock used by the tests. System id 4 is given only once, so a second placement of
        // it is refused and its counter reads 0.
        Give<HullDictionary>(0, 20);
        Give<HullDictionary>(4, 4);
        foreach (int id in new[] { 0, 2, 5, 8, 11 }) Give<SystemDictionary>(id, 10);
        Give<SystemDictionary>(4, 1);
        Give<EquipmentDictionary>(0, 10);

        // Runs after the stock is given and before the editor loads, so unlocks or progress it
        // adds are visible to the editor.
        before?.Invoke(SaveManager.PlayerController().player);

        // Selects blueprint index 1 through the same two PlayerPrefs keys the hangar's selection
        // sets.
        PlayerPrefs.SetInt("ShipSelected", 1);
        PlayerPrefs.SetString("ShipFile", SaveManager.PlayerController().player.blueprints[1]);
        return Reopen();
    }

    static builderCanvas Reopen()
    {
        MasterController.LoadSceneSingle(SceneIndex.UI_EDITOR);
        // The null-conditional treats a missing canvas the same as one whose undoQueue is not
        // ready yet.
        Assert.True(Engine.RunUntil(() => IsLoaded(SceneIndex.UI_EDITOR) && Object.FindObjectOfType<builderCanvas>()?.undoQueue != null));
        Engine.Frame();
        return Object.FindObjectOfType<builderCanvas>();
    }

    internal static builderCell Cell(int x, int y)
    {
        // Single throws if no cell or more than one cell has these coordinates, so a point outside
        // the current grid fails loudly.
        return Object.FindObjectsOfType<builderCell>().Single(c => c.xpos == x && c.ypos == y);
    }

    internal static blockButton Part(blockSelect.blockType type, int id)
    {
        // Switches to the palette's tab and waits a frame so its buttons exist and are active.
        Object.FindObjectOfType<blockTypeSelect>().setBlockType((int)type);
        Engine.Frame();
        // Palettes are named after their blockType, and Single throws when the player owns no such
        // part.
        return Object.FindObjectsOfType<blockButton>().Single(b => b.transform.parent.name == type.ToString() && b.ID == id);
    }

    /// <summary>Picks a part from its palette and left-clicks a cell with it.</summary>
    internal static void Place(blockSelect.blockType type, int id, int x, int y)
    {
        Part(type, id).pressed();
        Cell(x, y).isClicked();
    }

    static void Click(builderCell cell, PointerEventData.InputButton button)
    {
        // Builds a pointer click with the given button; the tests use Right to erase and Middle to
        // paint.
        cell.OnPointerClick(new PointerEventData(EventSystem.current) { button = button });
    }

    static JSONNode Saved(builderCanvas canvas)
    {
        // Writes the design first, then parses the file the canvas saves to.
        canvas.updateFile();
        return JSON.Parse(File.ReadAllText(canvas.fileString));
    }

    static string At(JSONNode ship, string layer, int x, int y)
    {
        // Layers are comma-separated and row-major, for example with gridSize 12 the cell (6, 5)
        // is element 5 * 12 + 6 = 66.
        return ship[layer].Value.Split(',')[y * ship["gridSize"].AsInt + x];
    }

    [Fact]
    public void TheSelectedDesignOpensAndSavesThePartsPlacedOnIt()
    {
        builderCanvas canvas = Open();
        Assert.Equal("Lancer", canvas.shipInfo.shipName.text);
        // Cell (1, 3) already holds hull 0 in the loaded design.
        Assert.Equal("0", Cell(1, 3).bState);

        // Order matters: a system needs hull under it and equipment needs a fitting, so all three
        // parts go on the same cell in that sequence.
        Place(HULL, 0, 0, 3);
        Place(SYSTEM, 8, 0, 3);
        Place(EQUIPMENT, 0, 0, 3);
        JSONNode ship = Saved(canvas);

        // Saving wrote back to the selected blueprint rather than to a new file.
        Assert.Equal(SaveManager.PlayerController().player.blueprints[1], PlayerPrefs.GetString("ShipFile"));
        Assert.Equal("Lancer", ship["name"].Value);
        Assert.Equal(new[] { "0", "8", "0" }, new[] { "gridString", "systemString", "weaponString" }.Select(l => At(ship, l, 0, 3)));
        // A weapon the design already had, at (5, 3), survives the save.
        Assert.Equal("3", At(ship, "weaponString", 5, 3));
        NoExceptions();
    }

    [Fact]
    public void PartsArePlacedOnlyByTheRules()
    {
        builderCanvas canvas = Open();
        Place(EQUIPMENT, 0, 4, 4);  // a hull cell with no fitting
        Place(EQUIPMENT, 0, 2, 3);  // a capacitor is no fitting either
        // Joining both states and getting an empty string shows that neither placement took.
        Assert.Equal("", Cell(4, 4).wState + Cell(2, 3).wState);
        Assert.True(canvas.noFitting.activeSelf);

        Place(SYSTEM, 2, 0, 0);  // no hull under it
        Assert.Equal("", Cell(0, 0).sState);
        Assert.True(canvas.noHull.activeSelf);

        Place(SYSTEM, 2, 2, 2);  // a thruster on a wing
        Assert.Equal("", Cell(2, 2).sState);
        // Two other parts are accepted, one on the cell where the thruster was refused.
        Place(SYSTEM, 5, 2, 2);
        Place(DECORATION, 11, 2, 5);
        Assert.Equal(new[] { "5", "11" }, new[] { Cell(2, 2).sState, Cell(2, 5).sState });

        Place(HULL, 0, 1, 3);  // no hull swapped under a system
        Assert.Equal("0", Cell(1, 3).bState);

        Assert.DoesNotContain(Object.FindObjectsOfType<blockButton>(), b => b.transform.parent.name == "SYSTEM" && b.ID == 3);
        Place(SYSTEM, 4, 4, 4);  // the only gyroscope owned
        Place(SYSTEM, 4, 6, 3);
        // A frame passes before the palette counter is read.
        Engine.Frame();
        Assert.Equal(new[] { "4", "" }, new[] { Cell(4, 4).sState, Cell(6, 3).sState });
        Assert.Equal("0", Part(SYSTEM, 4).counter.text);
        NoExceptions();
    }

    [Fact]
    public void EraseTakesTheTopPartAndUndoPutsItBack()
    {
        builderCanvas canvas = Open();
        builderCell mount = Cell(4, 3), wedge = Cell(6, 4);
        // The block count and the wedge's colour are kept so the undo steps can be checked against
        // them.
        int blocks = canvas.blockTotal;
        string colour = wedge.cState;

        Object.FindObjectOfType<builderButton>().isClicked();
        // Erase removes only the top part: the weapon goes first, leaving hull 0 and system 9.
        mount.isClicked();
        Assert.Equal(new[] { "0", "9", "" }, new[] { mount.bState, mount.sState, mount.wState });
        // Two more clicks remove the system and then the hull.
        mount.isClicked();
        mount.isClicked();
        Click(wedge, PointerEventData.InputButton.Right);
        Assert.Equal("", mount.bState + mount.sState + wedge.bState);
        // Four parts were removed, and each one counted toward blockTotal.
        Assert.Equal(blocks - 4, canvas.blockTotal);
        Assert.True(canvas.hasChanged);

        // Four undos restore the removals in reverse, including the wedge's fState and colour.
        for (int i = 0; i < 4; i++) canvas.undoAction();
        Assert.Equal(new[] { "0", "9", "10" }, new[] { mount.bState, mount.sState, mount.wState });
        Assert.Equal(new[] { "1", "1", colour }, new[] { wedge.bState, "" + wedge.fState, wedge.cState });
        Assert.Equal(blocks, canvas.blockTotal);

        // A placement is undone as well as an erase.
        Place(SYSTEM, 4, 4, 4);
        canvas.undoAction();
        Assert.Equal("", Cell(4, 4).sState);
        NoExceptions();
    }

    [Fact]
    public void RotationMirrorAndPaintAreRecordedInTheFile()
    {
        builderCanvas canvas = Open();
        Object.FindObjectOfType<ColorPicker>().CurrentColor = Color.red;
        // A frame lets the canvas pick up the picker's new colour.
        Engine.Frame();
        // Two rotations save as "2", and one mirror toggle saves as "1".
        canvas.updateRotation();
        canvas.updateRotation();
        canvas.updateMirror();

        Place(HULL, 0, 0, 3);
        string before = Cell(1, 4).cState;
        // The middle button paints a cell. Undo reverts only the second paint, so (1, 3) stays red
        // while (1, 4) keeps its earlier colour.
        Click(Cell(1, 3), PointerEventData.InputButton.Middle);
        Click(Cell(1, 4), PointerEventData.InputButton.Middle);
        canvas.undoAction();
        JSONNode ship = Saved(canvas);

        Assert.Equal(new[] { "2", "1", "FF0000" }, new[] { "rotationString", "mirrorString", "colorString" }.Select(l => At(ship, l, 0, 3)));
        Assert.Equal("FF0000", At(ship, "colorString", 1, 3));
        Assert.Equal(before, At(ship, "colorString", 1, 4));
        NoExceptions();
    }

    [Fact]
    public void ResizeNewAndRename()
    {
        // Unlocking this level's progression adds the second option to the size dropdown.
        LevelData destroyer = Resources.Load<LevelDictionary>("ItemDictionary/Leveldictionary").items[2];
        builderCanvas canvas = Open(player => player.GetProgressionByLevel(destroyer).unlock = true);
        Assert.Equal(new[] { "Frigate", "Destroyer" }, canvas.shipSize.options.Select(o => o.text));
        int blocks = canvas.blockTotal;

        // Option 1 saves a 12 wide grid.
        canvas.shipSize.value = 1;
        canvas.shipInfo.shipName.text = "Viper";
        JSONNode ship = Saved(canvas);
        Assert.Equal(12, ship["gridSize"].AsInt);
        Assert.Equal("Viper", ship["name"].Value);
        // Quotes and a backslash must round-trip through the JSON file.
        canvas.shipInfo.shipName.text = "\"Red\" \\ 2";
        Assert.Equal("\"Red\" \\ 2", Saved(canvas)["name"].Value);
        // The part stack from (4, 3) now sits at (6, 5), shifted by 2 on each axis, and no block
        // was lost.
        Assert.Equal(new[] { "0", "9", "10" }, new[] { "gridString", "systemString", "weaponString" }.Select(l => At(ship, l, 6, 5)));
        Assert.Equal(blocks, canvas.blockTotal);
        Engine.Frame();
        Click(Cell(8, 6), PointerEventData.InputButton.Right);  // a wing outside the smaller grid
        canvas.shipSize.value = 0;
        Engine.Frame();
        canvas.undoAction();  // a resized or new canvas starts with no history
        // The weapon at (4, 3) of the smaller grid is still there after the undo.
        Assert.Equal("10", Cell(4, 3).wState);

        Click(Cell(4, 4), PointerEventData.InputButton.Right);
        // The erase of (4, 4) and the 8 by 8 new canvas both come before an undo that changes
        // nothing.
        canvas.toggleNew(true);
        Object.FindObjectOfType<newButton>().pressed();
        canvas.undoAction();
        Assert.False(canvas.newWindow.activeSelf);
        Assert.Equal(0, canvas.blockTotal);
        Place(WING, 4, 3, 3);  // every wing owned is free again
        Engine.Frame();
        Assert.Equal(new[] { "4", "" }, new[] { Cell(3, 3).bState, Cell(4, 4).bState });
        // Four of this wing were given in Open and one has just been placed, leaving 3.
        Assert.Equal("3", Part(WING, 4).counter.text);
        NoExceptions();
    }

    [Fact]
    public void TheShipSizeDialogShowsOnceBiggerHullsAreUnlocked()
    {
        LevelData destroyer = Resources.Load<LevelDictionary>("ItemDictionary/Leveldictionary").items[2];
        Open(player =>
        {
            player.GetProgressionByLevel(destroyer).unlock = true;
            // Besides the unlock, the save gets a completed entry for the intro dialog.
            player.dialogProgression.Add(new DialogProgression("dialog.complete", ProgressState.COMPLETE, "BrianIntro"));
        });
        DialogController panel = Object.FindObjectOfType<DialogController>();
        // The null-conditional makes an absent panel fail this assertion instead of throwing.
        Assert.Equal("ShipSize", panel?.GetCurrentSequence().title);
        // Presses confirm when it is shown, otherwise next; the cap of 5 ends the loop even if the
        // panel never closes.
        for (int i = 0; i < 5 && panel.gameObject.activeSelf; i++)
            (panel.confirmBtn.gameObject.activeSelf ? panel.confirmBtn : panel.nextBtn).onClick.Invoke();
        Assert.True(DialogManager.IsDialogComplete("ShipSize"));

        Reopen();
        // Once completed, the size dialog is not shown on the next load; a panel showing nothing
        // also passes.
        Assert.Null(Object.FindObjectOfType<DialogController>()?.GetCurrentSequence().title);
        NoExceptions();
    }

    [Fact]
    public void StatsAndNoticesFollowTheDesign()
    {
        builderCanvas canvas = Open();
        Func<GameObject[]> notices = () => new[] { canvas.readyNotice, canvas.looseNotice, canvas.thrustNotice, canvas.powerNotice, canvas.cpuMissingNotice, canvas.cpuNotice };
        // Advances a frame first, then joins the active notices' names in the order listed above.
        Func<string> shown = () => { Engine.Frame(); return string.Join(",", notices().Where(n => n.activeSelf).Select(n => n.name)); };
        Assert.Equal("readyNotice", shown());
        // Used and maximum CPU, used and maximum power, and thrust for the loaded design.
        Assert.Equal(new[] { "143", "176", "14", "16", "20" }, new[] { canvas.shipInfo.CPU, canvas.shipInfo.CPU_max, canvas.shipInfo.power, canvas.shipInfo.power_max, canvas.shipInfo.thrust }.Select(t => t.text));

        // Pressing a palette button shows that part's stats before anything is placed.
        Part(SYSTEM, 2).pressed();  // the picked part's own stats
        Assert.Equal(new[] { "Thruster", "10" }, new[] { canvas.hullInfo.BlockName.text, canvas.hullInfo.thrust.text });
        Assert.True(canvas.hullInfo.blockIcons[5].activeSelf);

        // A hull at (0, 0) is not connected to the design, so only the loose notice shows.
        Place(HULL, 0, 0, 0);
        Assert.Equal("looseNotice", shown());
        canvas.eraseMode();
        // Erasing that hull and the parts at (1, 3) and (1, 4) drops thrust to 0.
        foreach (var (x, y) in new[] { (0, 0), (1, 3), (1, 4) }) Cell(x, y).isClicked();
        Assert.Equal("thrustNotice", shown());
        Assert.Equal("0", canvas.shipInfo.thrust.text);
        // Each further erase adds its notices alongside those already shown.
        Cell(3, 4).isClicked();
        Assert.Equal("thrustNotice,powerNotice", shown());
        Cell(3, 3).isClicked();
        Assert.Equal("thrustNotice,powerNotice,cpuMissingNotice,cpuNotice", shown());
        NoExceptions();
    }

    [Fact]
    public void ColourPresetsAreSavedAndDeletedUnderTheSavesHash()
    {
        Open();
        Color yellow = new Color(1f, 1f, 0f);
        // Presets are stored under this save's hash plus "_color_" and an index starting at 1.
        string key = SaveManager.SaveController().current.meta.hash + "_color_";
        ColorPicker picker = Object.FindObjectOfType<ColorPicker>();
        ColorPresets presets = Object.FindObjectOfType<ColorPresets>();
        foreach (Color c in new[] { Color.red, Color.green, Color.blue })
        {
            picker.CurrentColor = c;
            presets.CreatePresetButton(true);
        }
        // Colours are written as six hex digits.
        Assert.Equal(new[] { "FF0000", "00FF00", "0000FF" }, new[] { 1, 2, 3 }.Select(i => PlayerPrefs.GetString(key + i)));

        Func<int, ColorDelete> preset = i => presets.GetComponentsInChildren<ColorDelete>()[i];
        // A left click applies the preset's colour to the picker.
        preset(0).GetComponent<Button>().onClick.Invoke();
        Assert.Equal(Color.red, picker.CurrentColor);
        var right = new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Right };
        // Trace: red, green, blue; deleting index 1 leaves red, blue; adding yellow gives red,
        // blue, yellow; deleting index 1 again leaves red, yellow.
        preset(1).OnPointerClick(right);
        Engine.Frame();
        picker.CurrentColor = yellow;
        presets.CreatePresetButton(true);
        Engine.Frame();
        preset(1).OnPointerClick(right);
        // The stored keys are renumbered to match, and GetString returns an empty string for the
        // cleared third key.
        Assert.Equal(new[] { "FF0000", "FFFF00", "" }, new[] { 1, 2, 3 }.Select(i => PlayerPrefs.GetString(key + i)));

        Reopen();
        // Reloading rebuilds the buttons from the stored keys in the same order.
        Assert.Equal(new[] { Color.red, yellow }, Object.FindObjectOfType<ColorPresets>().GetComponentsInChildren<ColorDelete>().Select(d => d.GetComponent<Image>().color));
        NoExceptions();
    }

    [Fact]
    public void ExitAsksWhenTheDesignIsUnsaved()
    {
        builderCanvas canvas = Open();
        // The file as it was before any edits, to show that leaving without saving keeps it
        // unchanged.
        string file = File.ReadAllText(canvas.fileString);
        Place(HULL, 0, 0, 3);

        canvas.exitCheck();
        // Runs RunUntil's limit of 10 so that any scene load would have had time to start.
        Engine.RunUntil(() => false, 10);
        Assert.True(canvas.exitConfirm.activeSelf);
        Assert.False(IsLoaded(SceneIndex.UI_HANGER));
        // exit leaves without saving.
        canvas.exit();
        Assert.True(Engine.RunUntil(() => IsLoaded(SceneIndex.UI_HANGER)));
        Assert.Equal(file, File.ReadAllText(canvas.fileString));

        canvas = Reopen();
        Place(HULL, 0, 0, 3);
        // After updateFile nothing is unsaved, so exitCheck skips the confirmation and returns to
        // the hangar.
        canvas.updateFile();
        canvas.exitCheck();
        Assert.False(canvas.exitConfirm.activeSelf);
        Assert.True(Engine.RunUntil(() => IsLoaded(SceneIndex.UI_HANGER)));
        NoExceptions();
    }
}
