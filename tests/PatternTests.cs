/*
 * Pattern editor: its scene as the Inspector holds it — a level in pattern-editor mode (sysControl
 * with its HUD, the weapon and explosion pools, the block library and the player's ship) under the
 * editor's canvas (ship list and preview, waypoint rows, wave size and pattern fields) — driven by the
 * designer's clicks; then an enemy whose aiController reads the copied pattern from Content/Patterns.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using SimpleJSON;
using TALLEDEX.Pool;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class PatternTests : WorldTest
{
    /// <summary>
    /// Level creates an object of each of these sixteen names and gives it a GameObjectPool,
    /// covering the weapon, bomb and explosion pools the level's ships use.
    /// </summary>
    static readonly string[] Pools = { "PlasmaPool", "RocketPool", "BeamPool", "OrbPool", "FlakPool", "PlasmaBombPool", "RocketBombPool",
        "BeamEffectPool", "OrbBombPool", "FlakBombPool", "Plasma2Pool", "Lazer2Pool", "SlimePool", "PumpkinPool", "SmallExplodePool", "LargeExplodePool" };

    /// <summary>
    /// Returns the GameObject of a new RectTransform child; parts passed active = false, such as a
    /// block's System and Weapon images or a check box's Mark, start hidden.
    /// </summary>
    static GameObject Node(GameObject parent, string name, bool active = true)
    {
        GameObject go = MasterScene.Child<RectTransform>(parent, name).gameObject;
        go.SetActive(active);
        return go;
    }

    /// <summary>A block prefab: its sprite, its script and the loose block it turns into when it breaks off.</summary>
    static T Block<T>(string name, Action<T> set) where T : Component
    {
        // The loose prefab is built first so the block prefab's setup can hand it to the block;
        // only components deriving from Base_Block receive it as ActiveBlock.
        GameObject loose = Engine.Prefab(name + "Loose", go =>
        {
            go.AddComponent<SpriteRenderer>();
            go.AddComponent<Rigidbody2D>();
            go.AddComponent<Active_Block>();
        });
        return Engine.Prefab(name, go =>
        {
            go.AddComponent<SpriteRenderer>().sprite = Sprite.Blank();
            T block = go.AddComponent<T>();
            if (block is Base_Block hull) hull.ActiveBlock = loose;
            set(block);
        }).GetComponent<T>();
    }

    /// <summary>
    /// The preview's blockBlueprint is a prefab holding an Image and a shipStatusBlock, with hidden
    /// System and Weapon images as children; Blocks counts the shipStatusBlock components under the
    /// preview.
    /// </summary>
    static shipStatus Preview(GameObject parent, string name)
    {
        shipStatus preview = MasterScene.Child<shipStatus>(parent, name);
        preview.blockBlueprint = Engine.Prefab("Block", block =>
        {
            block.AddComponent<Image>();
            block.AddComponent<shipStatusBlock>();
            Node(block, "System", false).AddComponent<Image>();
            Node(block, "Weapon", false).AddComponent<Image>();
            block.SetActive(false);
        });
        return preview;
    }

    /// <summary>The level the waves fly in: sysControl in pattern-editor mode and what it and its ships find.</summary>
    static void Level()
    {
        // The camera is tagged MainCamera, which is the tag Unity's Camera.main looks for, and it
        // later receives the cameraEffects that sysControl holds.
        new GameObject("OSController").AddComponent<OSController>();
        GameObject camera = new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
        foreach (string pool in Pools) new GameObject(pool).AddComponent<GameObjectPool>();
        blockLib lib = new GameObject("BlockLib").AddComponent<blockLib>();
        // Seven hull blocks; indices 4, 5 and 6 are wings and 0 to 3 are not.
        lib.HullBlocks = Enumerable.Range(0, 7).Select(i => Block<Static_Block>("Hull" + i, b => b.isWing = i >= 4)).ToArray();
        // Twelve system blocks: index 0 is the core, 5 to 7 are shields, 8 to 10 are fittings, and
        // 1 to 4 and 11 carry none of these flags.
        lib.SystemBlocks = Enumerable.Range(0, 12).Select(i => Block<system_block>("System" + i, b =>
        {
            b.isCore = i == 0;
            b.isShield = i >= 5 && i <= 7;
            b.isFitting = i >= 8 && i <= 10;
        })).ToArray();
        // Nineteen weapon blocks, each with an Animator; indices 8, 9, 10, 11 and 16 are bombs,
        // and only index 7 has a radarStr of 1.
        lib.WeaponBlocks = Enumerable.Range(0, 19).Select(i => Block<weapon_block>("Weapon" + i, b =>
        {
            b.gameObject.AddComponent<Animator>();
            b.bomb = new[] { 8, 9, 10, 11, 16 }.Contains(i);
            b.radarStr = i == 7 ? 1 : 0;
        })).ToArray();

        GameObject hud = new GameObject("HUD", typeof(Canvas));
        MasterScene.Child<Text>(hud, "scorebox");
        sysControl level = new GameObject("level").AddComponent<sysControl>();
        // sysControl runs in pattern-editor mode, with the block library, camera effects and HUD
        // parts wired in below.
        level.patternEditor = true;
        level.blockData = lib;
        level.mainCam = camera.AddComponent<cameraEffects>();
        // Five life icons and five lost-life icons, all active.
        level.activeLives = Enumerable.Range(0, 5).Select(i => Node(hud, "Life" + i)).ToArray();
        level.inactiveLives = Enumerable.Range(0, 5).Select(i => Node(hud, "LostLife" + i)).ToArray();
        level.radarPanel = Node(hud, "Radar");
        GameObject bars = Node(level.radarPanel, "Bars");
        // The radar panel holds a Bars node with six bar children.
        for (int i = 0; i < 6; i++) Node(bars, "Bar" + i);
        // For each weapon name a WeaponPanel and a BombPanel are built and set by reflection into
        // the sysControl fields named after it, so "plasma" fills plasmaTimer and plasmaBombTimer;
        // if a field with that name is missing, GetField returns null and the SetValue call
        // throws.
        foreach (string weapon in new[] { "plasma", "rocket", "lazer", "orb", "flak" })
        {
            WeaponPanel gun = MasterScene.Child<WeaponPanel>(hud, weapon);
            gun.bar = Node(gun.gameObject, "Bar");
            gun.backing = Node(gun.gameObject, "Backing");
            gun.image = Node(gun.gameObject, "Image");
            typeof(sysControl).GetField(weapon + "Timer").SetValue(level, gun);
            BombPanel bomb = MasterScene.Child<BombPanel>(hud, weapon + "Bomb");
            bomb.counter = MasterScene.Child<Text>(bomb.gameObject, "Counter");
            bomb.backingA = Node(bomb.gameObject, "BackingA");
            bomb.backingB = Node(bomb.gameObject, "BackingB");
            bomb.image = Node(bomb.gameObject, "Image");
            bomb.highlight = Node(bomb.gameObject, "Highlight");
            typeof(sysControl).GetField(weapon + "BombTimer").SetValue(level, bomb);
        }
        level.statusMarker = Preview(hud, "Status");
        // The level's only ship is the player's: a prefab with a Rigidbody2D and a shipFrame whose
        // userShip is true.
        level.shipList = new[] { Engine.Prefab("PlayerShip", go =>
        {
            go.AddComponent<Rigidbody2D>();
            go.AddComponent<shipFrame>().userShip = true;
        }) };
    }

    static InputField Field(GameObject parent, string name, string text)
    {
        InputField field = MasterScene.Child<InputField>(parent, name);
        field.text = text;
        return field;
    }

    /// <summary>
    /// The check mark starts hidden, so a new box reads unchecked until toggled.
    /// </summary>
    static SimpleCheckBox Check(GameObject parent, string name)
    {
        SimpleCheckBox box = MasterScene.Child<SimpleCheckBox>(parent, name);
        box.checkMark = Node(box.gameObject, "Mark", false);
        return box;
    }

    /// <summary>Builds the level and the editor's canvas, then runs frames until the editor and its preview are up.</summary>
    static PatternController Editor()
    {
        // editor is assigned inside the Build callback and read only after Build returns.
        PatternController editor = null;
        Engine.Build(() =>
        {
            Level();
            GameObject canvas = new GameObject("Canvas", typeof(Canvas));
            editor = canvas.AddComponent<PatternController>();
            editor.BlankShip = Engine.Prefab("BlankShip", go =>
            {
                go.AddComponent<Rigidbody2D>();
                go.AddComponent<shipFrame>();
                go.AddComponent<drops>();
            });
            editor.smallIndicator = Engine.Prefab("Indicator", go => go.AddComponent<SpriteRenderer>());
            editor.shipList = MasterScene.Child<Dropdown>(canvas, "Ships");
            // Changing the dropdown's value calls SelectShip, which is how the test switches the
            // preview between Hornet and Dart.
            editor.shipList.onValueChanged.AddListener(_ => editor.SelectShip());
            editor.shipPreview = Preview(canvas, "Preview");
            editor.shipCount = MasterScene.Child<Dropdown>(canvas, "Count");
            // The count dropdown's value is an index into these options, so value 2 picks "3",
            // which is why the wave in the first test has three ships.
            editor.shipCount.AddOptions(new List<string> { "1", "2", "3", "4", "5" });
            editor.coordScroll = Node(canvas, "Waypoints");
            editor.coordEntry = Engine.Prefab("Waypoint", go =>
            {
                NavCoord row = go.AddComponent<NavCoord>();
                row.index = MasterScene.Child<Text>(go, "Index");
                row.x = Field(go, "X", "");
                row.y = Field(go, "Y", "");
                row.checkBox = Check(go, "Shoot");
            });
            // Defaults read by toClipboard: a step duration of 1, loop offset 0, activation
            // distance 30 and every override 0.
            editor.stepDurationUI = Field(canvas, "StepDuration", "1");
            editor.loop = Check(canvas, "Loop");
            editor.loopOffset = Field(canvas, "LoopOffset", "0");
            editor.activationDistance = Field(canvas, "Activation", "30");
            editor.manuveringOverride = Field(canvas, "Maneuvering", "0");
            editor.weightOverride = Field(canvas, "Weight", "0");
            editor.capacitorOverride = Field(canvas, "Capacitor", "0");
            editor.thrustOverride = Field(canvas, "Thrust", "0");
            editor.shieldOverride = Field(canvas, "Shield", "0");
        });
        // Frames run until the ship list has been filled and the preview shows at least one block;
        // if that never happens, the assertion fails the test.
        Assert.True(Engine.RunUntil(() => editor.shipList.options.Count > 0 && Blocks(editor.shipPreview) > 0));
        return editor;
    }

    /// <summary>
    /// GetComponentsInChildren is called without includeInactive, so only active blocks are
    /// counted.
    /// </summary>
    static int Blocks(shipStatus preview) { return preview.GetComponentsInChildren<shipStatusBlock>().Length; }

    /// <summary>
    /// One NavCoord per entry in the editor's coordUIList, in list order.
    /// </summary>
    static NavCoord[] Rows(PatternController editor) { return editor.coordUIList.Select(r => r.GetComponent<NavCoord>()).ToArray(); }

    static JSONNode Design(string file) { return JSON.Parse(File.ReadAllText(Path.Combine(OSController.ShipContentPath(), file))); }

    /// <summary>The designer types a waypoint's x and y and sets its shoot box; each row's end-edit and toggle events call ValueChange.</summary>
    static void Edit(NavCoord row, string x, string y, bool shoot)
    {
        row.x.text = x;
        row.y.text = y;
        // toggle flips the box, so it is called only when the current state differs from the
        // wanted one.
        if (row.checkBox.getCheck() != shoot) row.checkBox.toggle();
        // Setting InputField.text does not raise an end-edit event, so ValueChange is called here
        // directly.
        row.ValueChange();
    }

    /// <summary>An enemy placed in the level: a design from Content/Ships flying a pattern from Content/Patterns.</summary>
    static aiController Enemy(PatternController editor, string ship, string pattern)
    {
        aiController ai = null;
        Engine.Build(() =>
        {
            GameObject enemy = new GameObject("Enemy", typeof(Rigidbody2D));
            // The enemy starts at y 20; the second test relies on this height when it checks that
            // the ship has moved down.
            enemy.transform.position = new Vector3(0, 20, 0);
            enemy.AddComponent<shipFrame>().shipFile = ship;
            ai = enemy.AddComponent<aiController>();
            ai.filePath = pattern;
            ai.indicator = editor.smallIndicator;
        });
        // One frame lets the new components start, so the pattern has been read by the time
        // navSteps is checked.
        Engine.Frame();
        return ai;
    }

    static void WithPattern(string name, string json, Action test)
    {
        // The pattern file is written under AIContentPath, with the directory created if absent,
        // and is deleted in finally even when the test body throws.
        string file = Path.Combine(OSController.AIContentPath(), name);
        Directory.CreateDirectory(OSController.AIContentPath());
        File.WriteAllText(file, json);
        try { test(); }
        finally { File.Delete(file); }
    }

    [Fact]
    public void ShipsArePreviewedWaypointsEditedAWaveFliesAndTheCopiedPatternDrivesAnEnemy()
    {
        string wip = Path.Combine(Application.dataPath, "Content", "Ships", "Wip.ship");
        // The file is written before Editor builds the ship list and removed in finally even if
        // building fails, so it is present only while the list is filled.
        File.WriteAllText(wip, "wip: new ship");  // not JSON: skipped, the others listed
        PatternController editor;
        try { editor = Editor(); }
        finally { File.Delete(wip); }
        List<string> names = editor.shipList.options.Select(o => o.text).ToList();
        // Only the two JSON designs appear, in any order, and the Wip file is left out.
        Assert.Equal(new[] { "Dart", "Hornet" }, names.OrderBy(n => n));
        editor.shipList.value = names.IndexOf("Hornet");
        Engine.Frame();
        // Hornet previews as 11 blocks and Dart as 8; the test ends with Dart selected, so the
        // wave below flies Dart.
        Assert.Equal(11, Blocks(editor.shipPreview));
        editor.shipList.value = names.IndexOf("Dart");
        Engine.Frame();
        Assert.Equal(8, Blocks(editor.shipPreview));
        Assert.True(editor.shipPreview.validDesign);

        editor.AddCoord();
        editor.AddCoord();
        editor.AddCoord();
        Assert.Equal(new[] { "0", "1", "2" }, Rows(editor).Select(r => r.index.text));
        // Row 1 becomes the waypoint (1, 0) with shooting on; row 0 keeps its blank fields.
        Edit(Rows(editor)[1], "1", "0", shoot: true);
        editor.RemoveCoord();
        // Unity destroys objects at the end of a frame, so a frame must pass before the row count
        // drops to 2.
        Engine.Frame();
        Assert.Equal(2, editor.coordScroll.transform.childCount);
        // The blank row 0 reads as the zero vector and row 1 as (1, 0), and the row removed by
        // RemoveCoord is gone from navPoints.
        Assert.Equal(new[] { Vector2.zero, new Vector2(1, 0) }, editor.navPoints);
        Assert.Equal(new[] { "1", "0" }, new[] { Rows(editor)[1].x.text, Rows(editor)[1].y.text });
        Assert.True(Rows(editor)[1].checkBox.getCheck());
        Assert.Equal(new[] { 1 }, editor.shootSteps);

        editor.stepDurationUI.text = "0.5";
        editor.loop.toggle();
        editor.activationDistance.text = "200";
        editor.weightOverride.text = "3";
        editor.thrustOverride.text = "5";
        editor.toClipboard();
        // Traced: toggling Loop writes loop 1, navPoints joins each point's x and y with a
        // trailing comma ("0,0,1,0,"), shootSteps is "1,", and the typed 0.5, 200, 3 and 5 land in
        // stepDuration, activationDistance, weight and thrust.
        Assert.Equal("{\n\"activationDistance\" : 200,\n\"loop\" : 1,\n\"loopOffset\" : 0,\n\"navPoints\" : \"0,0,1,0,\",\n\"shootSteps\" : \"1,\",\n"
            + "\"stepDuration\" : 0.5,\n\"weight\" : 3,\n\"capacitor\" : 0,\n\"thrust\" : 5,\n\"maneuvering\" : 0,\n\"shield\" : 0\n}", GUIUtility.systemCopyBuffer);

        editor.shipCount.value = 2;
        editor.addwave();
        shipFrame[] wave = editor.ships;
        Assert.Equal(3, wave.Length);
        // Start positions are read after one frame, once the new ships have been placed.
        Engine.Frame();
        float[] startX = wave.Select(s => s.transform.position.x).ToArray();
        // Each ship in the wave has the gridString stored in Dart.ship, the design selected last.
        Assert.All(wave, s => Assert.Equal(Design("Dart.ship")["gridString"].Value, s.gridString));
        Assert.All(wave, s => Assert.Equal(new Vector3[] { Vector3.zero, new Vector3(1, 0, 0) }, s.GetComponent<aiController>().navSteps));
        Assert.False(wave[0].shooting);
        float flown = Time.time;
        // Shooting starts only when a ship reaches step 1, the step listed in shootSteps, and step
        // 0 must have lasted at least its 0.5 s.
        Assert.True(Engine.RunUntil(() => wave[0].shooting), "the wave never reached its shooting step");
        Assert.True(Time.time - flown >= 0.5f, "the first step was cut short of its 0.5 s");
        // With loop on, the ship goes back to step 0, which has no shooting, so shooting turns off
        // again.
        Assert.True(Engine.RunUntil(() => !wave[0].shooting), "the pattern never looped back to its first step");
        // Each ship is checked against its own start, found by its index in wave.
        Assert.All(wave, s => Assert.True(s.built && s.transform.position.x < startX[Array.IndexOf(wave, s)]));

        editor.addwave();
        // A second addwave replaces the first: the old ships become inactive and editor.ships
        // holds three new active ones.
        Assert.True(Engine.RunUntil(() => wave.All(s => !s.gameObject.activeSelf)), "the old wave was not destroyed");
        Assert.Equal(3, editor.ships.Count(s => s.gameObject.activeSelf));

        // The copied JSON is saved as a pattern, and a Hornet enemy reads it back.
        WithPattern("EditorTest.pattern", GUIUtility.systemCopyBuffer, () =>
        {
            aiController ai = Enemy(editor, "Hornet.ship", "EditorTest.pattern");
            Assert.Equal(new Vector3[] { Vector3.zero, new Vector3(1, 0, 0) }, ai.navSteps);
            Assert.Equal(new[] { 1 }, ai.shootSteps);
            // Read back, loop 1 becomes true and the activation distance of 200 becomes
            // moveActivationDistance.
            Assert.Equal(new object[] { true, 0, 0.5f, 200f, 3f, 5f }, new object[] { ai.loop, ai.loopOffset, ai.stepDuration, ai.moveActivationDistance, ai.weight, ai.thrust });
            Assert.StartsWith("Hornet_", ai.name);
        });

        // A shipped pattern reads the same on a system whose decimal separator is a comma.
        CultureInfo culture = CultureInfo.CurrentCulture;
        // The de-DE culture writes decimals with a comma, so this checks that 0.75 is still parsed
        // as 0.75; the old culture is put back in finally so later tests are unaffected.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try { Assert.Equal(new[] { new Vector3(0, 0.75f, 0) }, Enemy(editor, "Dart.ship", "Endless_3_2_1.pattern").navSteps); }
        finally { CultureInfo.CurrentCulture = culture; }
        NoExceptions();
    }

    [Fact]
    public void APatternWithoutWaypointsScrollsDownThenShootsOnceActivated()
    {
        PatternController editor = Editor();
        // After RemoveCoord on a fresh editor, navPoints is empty, and the pattern exported below
        // carries empty navPoints and shootSteps strings with no trailing comma.
        editor.RemoveCoord();
        Assert.Empty(editor.navPoints);
        editor.activationDistance.text = "10";
        editor.toClipboard();
        Assert.Contains("\"navPoints\" : \"\",\n\"shootSteps\" : \"\",", GUIUtility.systemCopyBuffer);

        WithPattern("EditorTest.pattern", GUIUtility.systemCopyBuffer, () =>
        {
            aiController ai = Enemy(editor, "Dart.ship", "EditorTest.pattern");
            shipFrame frame = ai.GetComponent<shipFrame>();
            Assert.Empty(ai.navSteps);
            Assert.Empty(ai.shootSteps);
            Engine.Frame();
            // With no waypoints, the ship has moved below its start of y 20 after one frame and is
            // not yet shooting.
            Assert.True(ai.transform.position.y < 20 && !frame.shooting);
            Assert.True(Engine.RunUntil(() => frame.shooting));
            // Shooting began only once the ship had come down to y 10 or lower, the activation
            // distance typed above.
            Assert.True(ai.transform.position.y <= 10);
        });
        NoExceptions();
    }
}
