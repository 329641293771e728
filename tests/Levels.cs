/*
 * The objects a level scene holds, built as its scene file would hold them (scene files are not
 * written): the "level" object (sysControl, dropTable), the block library with its block prefabs,
 * the projectile and explosion pools, the HUD, the results panel, the pause menu, the camera, and
 * enemy ships. Also the way a player gets there: a ship selected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class Level
{
    public sysControl control;
    public dropTable drops;
    public blockLib blocks;
    public levelComplete results;
    public pause pause;
    public Text scorebox;
    public GameObject[] lives = new GameObject[5];
    public BombPanel[] bombPanels = new BombPanel[5];
    public Dictionary<string, GameObject> pickups = new Dictionary<string, GameObject>();

    public shipFrame Player { get { return control.playerBody; } }
}

/// <summary>
/// Base for the tests that fly a level. The static tables below, the pools and prefabs built from
/// them, and the one Telemetry receiver are shared by every test that derives from this class.
/// </summary>
public abstract class PlayTest : WorldTest
{
    /// <summary>Where the level's tracking posts its forms: a receiver on this machine.</summary>
    protected static readonly TelemetryReceiver Telemetry = new TelemetryReceiver();

    /// <summary>Pools the ships and blocks find by name; index i is shipFrame.weapons[i].</summary>
    public static readonly string[] PoolNames = { "PlasmaPool", "RocketPool", "BeamPool", "OrbPool", "FlakPool", "PlasmaBombPool",
        "RocketBombPool", "BeamEffectPool", "OrbBombPool", "FlakBombPool", "Plasma2Pool", "Lazer2Pool", "SlimePool", "PumpkinPool" };
    /// <summary>
    /// This runs parallel to PoolNames: entry i is the WeaponShot component added to that pool's
    /// shot prefab. The null at index 7 (BeamEffectPool) gives a prefab with only a sprite and a
    /// 0.5 s timeout. Some types repeat: beam0 is at 0 and 10, and orb0 is at 3, 12 and 13.
    /// </summary>
    static readonly Type[] Shots = { typeof(beam0), typeof(rocket0), typeof(lazer0), typeof(orb0), typeof(flak0), typeof(plasmaBomb),
        typeof(rocketBomb), null, typeof(orbBomb), typeof(flackbomb), typeof(beam0), typeof(lazer1), typeof(orb0), typeof(orb0) };

    /// <summary>Equipment item ID → the projectile its weapon block fires (bombs: their kind), -1 for none.</summary>
    static readonly int[] Projectile = { 0, 1, 3, 2, 10, 11, 12, -1, 2, 0, 1, 3, -1, -1, -1, 4, 4, 14, 13 };
    /// <summary>
    /// These are the weapon-block indices whose weapon_block.bomb is set. For these items the
    /// Projectile entry holds the bomb kind rather than a pool index, so item 16 gives kind 4.
    /// </summary>
    static readonly int[] BombItems = { 8, 9, 10, 11, 16 };

    /// <summary>Selects the player's blueprint n as the hangar's ship select does.</summary>
    protected static void SelectShip(int n)
    {
        // ShipSelected is written first, and then ShipFile is copied from the blueprint at the
        // same index in the current save. A level started afterwards therefore reads a matching
        // pair.
        PlayerPrefs.SetInt("ShipSelected", n);
        PlayerPrefs.SetString("ShipFile", SaveManager.PlayerController().player.blueprints[n]);
    }

    /// <summary>Registers the level scene at index and loads it as Take off does; returns once the player ship is up.</summary>
    protected static Level Play(SceneIndex index, Action<Level> build = null)
    {
        Level level = new Level();
        // The builder is registered before the load starts, so loading the scene runs Build. The
        // lambda captures this Level instance, so the object returned below is the one Build fills
        // in.
        Engine.RegisterScene((int)index, () => Build(level, build));
        MasterController.LoadScene(index);
        // The wait needs four things: the scene is active, Build has assigned control (one of its
        // last steps), a player body exists, and its frame is active. If Engine.RunUntil gives up
        // first, the assertion fails and no Level is returned.
        Assert.True(Engine.RunUntil(() => Active(index) && level.control != null && level.control.playerBody != null && level.control.playerBody.activeFrame));
        return level;
    }

    /// <summary>
    /// SetParent is called with worldPositionStays false. The child therefore keeps its local
    /// position, rotation and scale as created instead of being offset to hold its world pose.
    /// </summary>
    static GameObject Child(GameObject parent, string name, params Type[] components)
    {
        GameObject go = new GameObject(name, components);
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    /// <summary>
    /// The pool is a root object and is never parented. Ships and blocks reach it only through this
    /// exact name, so a renamed pool is never found.
    /// </summary>
    static GameObject Pool(string name, GameObject prefab, int size)
    {
        GameObject pool = new GameObject(name);
        TALLEDEX.Pool.GameObjectPool p = pool.AddComponent<TALLEDEX.Pool.GameObjectPool>();
        p.prefab = prefab;
        p.size = size;
        return pool;
    }

    /// <summary>
    /// This builds a short-lived explosion effect that removes itself after 0.5 s through its
    /// timeout.
    /// </summary>
    static GameObject Effect(string name)
    {
        return Engine.Prefab(name, go =>
        {
            go.AddComponent<SpriteRenderer>();
            go.AddComponent<ParticleSystem>();
            go.AddComponent<timeout>().duration = 0.5f;
        });
    }

    /// <summary>
    /// This builds the prefab for one projectile. With a null type it is only a 0.5 s sprite.
    /// Otherwise it gets the WeaponShot of that type, which reports to SmallExplodePool, plus a 3 s
    /// timeout, the Weapon layer and an inactive Trail child.
    /// </summary>
    static GameObject Shot(string name, Type type)
    {
        return Engine.Prefab(name, go =>
        {
            go.AddComponent<SpriteRenderer>();
            if (type == null) { go.AddComponent<timeout>().duration = 0.5f; return; }
            WeaponShot shot = (WeaponShot)go.AddComponent(type);
            // This name must match the pool Build creates. A shot that points at a pool that does
            // not exist has no explosions to take.
            shot.poolName = "SmallExplodePool";
            go.AddComponent<timeout>().duration = 3f;
            go.layer = LayerMask.NameToLayer("Weapon");
            Child(go, "Trail").SetActive(false);
        });
    }

    /// <summary>A pickup prefab: its script, a trigger, its icon, sound and particles.</summary>
    public static GameObject Pickup<T>(string name) where T : itemPickup
    {
        return Engine.Prefab(name, go =>
        {
            go.AddComponent<SpriteRenderer>();
            go.AddComponent<AudioSource>();
            go.AddComponent<ParticleSystem>();
            // The collider is a trigger, so the pickup is found by overlap rather than pushing
            // ships.
            go.AddComponent<BoxCollider2D>().isTrigger = true;
            go.AddComponent<T>();
            Child(go, "Icon", typeof(SpriteRenderer));
        });
    }

    /// <summary>The block library and the prefabs of every hull, system and weapon block.</summary>
    static blockLib BlockLibrary()
    {
        // One Debris prefab is shared as ActiveBlock by all seven hull blocks. It has a physics
        // body, a 1 s timeout and an inactive Fire child.
        GameObject debris = Engine.Prefab("Debris", go =>
        {
            go.AddComponent<SpriteRenderer>();
            go.AddComponent<Rigidbody2D>();
            go.AddComponent<BoxCollider2D>().isTrigger = true;
            go.AddComponent<Active_Block>();
            go.AddComponent<timeout>().duration = 1f;
            Child(go, "Fire").SetActive(false);
        });
        blockLib lib = new GameObject("BlockLib").AddComponent<blockLib>();
        // This builds seven hull prefabs, Hull0 to Hull6, each with 2 HP, a 0.9 trigger box inside
        // its unit cell, the Block layer and tag "s". Indices 4 to 6 are wings, so i = 5 gives
        // isWing true and i = 3 gives false.
        lib.HullBlocks = Enumerable.Range(0, 7).Select(i => Engine.Prefab("Hull" + i, go =>
        {
            go.AddComponent<SpriteRenderer>();
            BoxCollider2D box = go.AddComponent<BoxCollider2D>();
            box.isTrigger = true;
            box.size = new Vector2(0.9f, 0.9f);
            go.layer = LayerMask.NameToLayer("Block");
            go.tag = "s";
            Static_Block block = go.AddComponent<Static_Block>();
            block.maxHP = 2;
            block.isWing = i >= 4;
            block.ActiveBlock = debris;
        }).GetComponent<Static_Block>()).ToArray();
        // This builds twelve system prefabs. Index 0 is the core, 5 to 7 are shields and 8 to 10
        // are fittings, while 1 to 4 and 11 carry none of these flags. The Scout design's
        // "0,2,8,3" therefore holds the core and one fitting.
        lib.SystemBlocks = Enumerable.Range(0, 12).Select(i => Engine.Prefab("System" + i, go =>
        {
            go.AddComponent<SpriteRenderer>();
            system_block system = go.AddComponent<system_block>();
            system.isCore = i == 0;
            system.isShield = i >= 5 && i <= 7;
            system.isFitting = i >= 8 && i <= 10;
        }).GetComponent<system_block>()).ToArray();
        // This builds nineteen weapon prefabs, each costing 1 energy. Only item 7 has radar
        // strength 1, and its projectile is -1. As examples, i = 4 fires projectile 10
        // (Plasma2Pool) with bomb false, and i = 16 has bomb true and kind 4.
        lib.WeaponBlocks = Enumerable.Range(0, 19).Select(i => Engine.Prefab("Weapon" + i, go =>
        {
            go.AddComponent<SpriteRenderer>();
            go.AddComponent<Animator>();
            weapon_block weapon = go.AddComponent<weapon_block>();
            weapon.projectileID = Projectile[i];
            weapon.bomb = BombItems.Contains(i);
            weapon.energyCost = 1;
            weapon.radarStr = i == 7 ? 1 : 0;
        }).GetComponent<weapon_block>()).ToArray();
        return lib;
    }

    /// <summary>The player's ship prefab: a frame built from the selected ship file, moved by playerInput.</summary>
    static GameObject PlayerShip()
    {
        // This prefab carries no design strings, unlike Enemy. Only userShip and playerInput mark
        // it as the player's ship.
        return Engine.Prefab("PlayerShip", go =>
        {
            go.AddComponent<Rigidbody2D>();
            go.AddComponent<shipFrame>().userShip = true;
            go.AddComponent<playerInput>();
        });
    }

    /// <summary>
    /// A HUD timer panel: bar, backing and image are separate child objects, each with its own
    /// Image.
    /// </summary>
    static WeaponPanel WeaponPanel(GameObject hud, string name)
    {
        GameObject go = Child(hud, name);
        WeaponPanel panel = go.AddComponent<WeaponPanel>();
        panel.bar = Child(go, "Bar", typeof(Image));
        panel.backing = Child(go, "Backing", typeof(Image));
        panel.image = Child(go, "Image", typeof(Image));
        return panel;
    }

    /// <summary>
    /// A HUD bomb panel: the counter is a Text, and the two backings, image and highlight are Image
    /// children under the panel.
    /// </summary>
    static BombPanel BombPanel(GameObject hud, string name)
    {
        GameObject go = Child(hud, name);
        BombPanel panel = go.AddComponent<BombPanel>();
        panel.counter = Child(go, "Counter").AddComponent<Text>();
        panel.backingA = Child(go, "BackingA", typeof(Image));
        panel.backingB = Child(go, "BackingB", typeof(Image));
        panel.image = Child(go, "Image", typeof(Image));
        panel.highlight = Child(go, "Highlight", typeof(Image));
        return panel;
    }

    /// <summary>The results panel with its labels, the 15 rank grades (S to F), money and the collected-block rows.</summary>
    static levelComplete Results(GameObject hud)
    {
        GameObject go = Child(hud, "LevelComplete");
        levelComplete results = go.AddComponent<levelComplete>();
        // Every results field is an inactive child holding a Text, so nothing shows until
        // levelComplete turns it on.
        Func<string, GameObject> hidden = n => { GameObject c = Child(go, n, typeof(Text)); c.SetActive(false); return c; };
        results.ScoreLabel = hidden("ScoreLabel");
        results.BonusLabel = hidden("BonusLabel");
        results.RankLabel = hidden("RankLabel");
        results.TotalLabel = hidden("TotalLabel");
        results.ScoreArea = hidden("ScoreArea");
        results.BonusArea = hidden("BonusArea");
        results.TotalArea = hidden("TotalArea");
        results.RankArea = hidden("RankArea");
        // The fifteen rank grades are inactive Text children under RankArea. No field holds them,
        // so they are reached only through RankArea's children.
        for (int i = 0; i < 15; i++) Child(results.RankArea, "Rank" + i, typeof(Text)).SetActive(false);
        results.Proceed = hidden("Proceed");
        results.completeLabel = hidden("Complete");
        results.failLabel = hidden("Fail");
        results.BlockCollected = hidden("BlockCollected");
        results.Money = hidden("Money");
        // Money gets a nested Panel/Amount Text for the sum shown.
        Child(Child(results.Money, "Panel"), "Amount", typeof(Text));
        results.blockScrollRegion = Child(go, "Rows").transform;
        // The row prefab is instantiated under Rows for each collected block, with its image, name
        // and count slots already wired.
        results.ItemRecordTemplate = Engine.Prefab("ItemRecord", row =>
        {
            itemUIRecord record = row.AddComponent<itemUIRecord>();
            record.BlockImage = Child(row, "Image").AddComponent<Image>();
            record.BlockName = Child(row, "Name").AddComponent<Text>();
            record.blockCount = Child(row, "Count").AddComponent<Text>();
        });
        return results;
    }

    static void Build(Level level, Action<Level> build)
    {
        // Build lays out the scene in order: the event system and a camera tagged MainCamera, then
        // the block library and every pool, then the HUD and the level object.
        new GameObject("EventSystem").AddComponent<EventSystem>();
        GameObject camera = new GameObject("Main Camera", typeof(Camera));
        camera.tag = "MainCamera";
        blockLib lib = BlockLibrary();
        GameObject small = Effect("SmallExplosion");
        // SmallExplodePool holds 20 objects and LargeExplodePool holds 5. Every shot pool holds
        // 10.
        Pool("SmallExplodePool", small, 20);
        Pool("LargeExplodePool", Effect("LargeExplosion"), 5);
        // For i = 1, this creates "RocketPool" holding ten copies of a prefab named "Rocket" that
        // carries rocket0.
        for (int i = 0; i < PoolNames.Length; i++) Pool(PoolNames[i], Shot(PoolNames[i].Replace("Pool", ""), Shots[i]), 10);

        GameObject hud = new GameObject("Canvas", typeof(Canvas), typeof(CanvasScaler));
        level.scorebox = Child(hud, "scorebox").AddComponent<Text>();
        GameObject levelObject = new GameObject("level");
        sysControl control = levelObject.AddComponent<sysControl>();
        // cameraEffects is added to the Main Camera object itself, so control drives the same
        // camera the tag identifies.
        control.mainCam = camera.AddComponent<cameraEffects>();
        control.blockData = lib;
        // The ship list holds only the player's prefab.
        control.shipList = new[] { PlayerShip() };
        // Select has a side effect: it also stores each Life image in level.lives. ToArray forces
        // all five to run, so both arrays hold the same objects.
        control.activeLives = Enumerable.Range(0, 5).Select(i => level.lives[i] = Child(hud, "Life" + i, typeof(Image))).ToArray();
        // The LifeLost images are kept only by control, not by Level.
        control.inactiveLives = Enumerable.Range(0, 5).Select(i => Child(hud, "LifeLost" + i, typeof(Image))).ToArray();
        control.plasmaTimer = WeaponPanel(hud, "Plasma");
        control.rocketTimer = WeaponPanel(hud, "Rocket");
        control.lazerTimer = WeaponPanel(hud, "Lazer");
        control.orbTimer = WeaponPanel(hud, "Orb");
        control.flakTimer = WeaponPanel(hud, "Flak");
        // The chained assignment puts the same panel in control and in level.bombPanels, in the
        // order plasma, rocket, lazer, orb, flak for slots 0 to 4.
        control.plasmaBombTimer = level.bombPanels[0] = BombPanel(hud, "PlasmaBomb");
        control.rocketBombTimer = level.bombPanels[1] = BombPanel(hud, "RocketBomb");
        control.lazerBombTimer = level.bombPanels[2] = BombPanel(hud, "LazerBomb");
        control.orbBombTimer = level.bombPanels[3] = BombPanel(hud, "OrbBomb");
        control.flakBombTimer = level.bombPanels[4] = BombPanel(hud, "FlakBomb");
        control.radarPanel = Child(hud, "Radar");
        GameObject bars = Child(control.radarPanel, "Bars");
        // The six radar bars are found under Radar/Bars by the radar code; no field here holds
        // them.
        for (int i = 0; i < 6; i++) Child(bars, "Bar" + i, typeof(Image));
        control.statusMarker = Child(hud, "Status").AddComponent<shipStatus>();
        control.statusMarker.blockBlueprint = Engine.Prefab("StatusBlock", go =>
        {
            go.AddComponent<Image>();
            go.AddComponent<shipStatusBlock>();
            Child(go, "System", typeof(Image)).SetActive(false);
            Child(go, "Weapon", typeof(Image)).SetActive(false);
        });
        control.itemPickupNotifier = Child(hud, "PickupNotice");
        pickupNotification notice = control.itemPickupNotifier.AddComponent<pickupNotification>();
        notice.textArea = Child(control.itemPickupNotifier, "Text").AddComponent<Text>();
        notice.Icon = Child(control.itemPickupNotifier, "Icon").AddComponent<Image>();
        // The notice gets a 3 s timeout and starts inactive, so each pickup notice is turned on
        // and then expires by itself.
        control.itemPickupNotifier.AddComponent<timeout>().duration = 3f;
        control.itemPickupNotifier.SetActive(false);
        // levelComp receives the panel's GameObject, while Level keeps the levelComplete
        // component.
        control.levelComp = (level.results = Results(hud)).gameObject;
        GameObject pauseMenu = Child(hud, "Pause");
        control.pauseMenu = level.pause = pauseMenu.AddComponent<pause>();
        level.pause.pauseGraphic = Child(pauseMenu, "PauseGraphic", typeof(Image));
        // The pause graphic starts hidden, and its Report InputField lives inside it.
        level.pause.pauseGraphic.SetActive(false);
        level.pause.textBlock = Child(level.pause.pauseGraphic, "Report").AddComponent<InputField>();

        // Every level built here posts to the one static receiver, so forms from earlier tests
        // reach the same place.
        levelObject.AddComponent<tracking>().URL = Telemetry.Url;
        level.drops = levelObject.AddComponent<dropTable>();
        level.drops.commonCSV = "0,0 0,1";
        level.drops.uncommonCSV = "1,3";
        level.drops.RareCSV = "2,7";
        level.drops.rankCSV = "2,9 1,4 0,3 0,4";
        level.pickups["Credits"] = Pickup<creditsPickup>("CreditsPickup");
        level.pickups["Bomb"] = Pickup<bombPickup>("BombPickup");
        level.pickups["Life"] = Pickup<lifePickup>("LifePickup");
        level.pickups["Repair"] = Pickup<repairPickup>("RepairPickup");
        level.pickups["Part"] = Pickup<blockPickup>("PartPickup");
        // Only Credits, Bomb and Part go into drop lists. The Life and Repair pickups are
        // reachable only through level.pickups.
        level.drops.commonDrop = new[] { level.pickups["Credits"] };
        level.drops.uncommonDrop = new[] { level.pickups["Bomb"] };
        level.drops.rareDrop = new[] { level.pickups["Part"] };
        // control is assigned this late, so Play's wait cannot pass until the objects above exist.
        level.control = control;
        level.blocks = lib;
        // The test's callback runs last, inside the scene build, so the enemies it adds see a
        // finished level.
        build?.Invoke(level);
    }

    /// <summary>An enemy as a level holds it: a frame with its design, an AI with a pattern, drop rates.</summary>
    public static shipFrame Enemy(string name, Vector3 at, string design, Vector3[] pattern = null, int[] shootSteps = null)
    {
        // Each call makes a new Indicator prefab for this enemy's AI.
        GameObject indicator = Engine.Prefab("Indicator", go => go.AddComponent<SpriteRenderer>());
        GameObject go = new GameObject(name);
        go.transform.position = at;
        go.AddComponent<Rigidbody2D>();
        shipFrame frame = go.AddComponent<shipFrame>();
        // The design is read with SimpleJSON, and each of the seven ship-file keys is copied to
        // the frame field of the same name.
        SimpleJSON.JSONNode ship = SimpleJSON.JSON.Parse(design);
        frame.gridSize = ship["gridSize"].AsInt;
        frame.gridString = ship["gridString"].Value;
        frame.systemString = ship["systemString"].Value;
        frame.weaponString = ship["weaponString"].Value;
        frame.rotationString = ship["rotationString"].Value;
        frame.mirrorString = ship["mirrorString"].Value;
        frame.colorString = ship["colorString"].Value;
        frame.blinkDuration = 0.2f;
        aiController ai = go.AddComponent<aiController>();
        ai.indicator = indicator;
        // The AI waits until it is within 40 units before moving, and runs its pattern in 0.5 s
        // steps.
        ai.moveActivationDistance = 40;
        ai.stepDuration = 0.5f;
        // A null pattern or shoot list becomes an empty array, so the AI never gets null steps.
        ai.navSteps = pattern ?? new Vector3[0];
        ai.shootSteps = shootSteps ?? new int[0];
        go.AddComponent<drops>();
        return frame;
    }

    /// <summary>
    /// A 2x2 scout: hull blocks with the core, a thruster, a capacitor, and a plasma gun on a mount.
    /// Cells run column by column (x, then y), as the ship files hold them.
    /// </summary>
    public const string Scout = @"{""gridSize"":2,""gridString"":""0,0,0,0"",""systemString"":""0,2,8,3"",""weaponString"":"",,0,"",
        ""rotationString"":""0,0,0,0"",""mirrorString"":""0,0,0,0"",""colorString"":""FF0000,FF0000,FF0000,FF0000""}";

    /// <summary>The same scout without its gun.</summary>
    public const string Drone = @"{""gridSize"":2,""gridString"":""0,0,0,0"",""systemString"":""0,2,,"",""weaponString"":"",,,"",
        ""rotationString"":""0,0,0,0"",""mirrorString"":""0,0,0,0"",""colorString"":""FF0000,FF0000,FF0000,FF0000""}";

    /// <summary>An enemy pattern that keeps still.</summary>
    protected static readonly Vector3[] Hover = { Vector3.zero, Vector3.zero };

    /// <summary>A save continued into the hangar, its first ship selected, and LEVEL1 taken off to.</summary>
    protected static Level Play(Action<Level> build)
    {
        // The order matters. A new save must reach the hangar before SelectShip can read its
        // blueprints, and LEVEL1 loads with that ship file.
        NewGameInTheHangar();
        SelectShip(0);
        return Play(SceneIndex.LEVEL1, build);
    }

    /// <summary>Holds the fire key until the condition holds.</summary>
    protected static void FireUntil(Func<bool> condition)
    {
        // RightControl is the fire key, and it is held across every frame until the condition is
        // true.
        Input.SetKey(KeyCode.RightControl, true);
        Assert.True(Engine.RunUntil(condition));
        Input.SetKey(KeyCode.RightControl, false);
    }

    /// <summary>How many items the player's inventory holds.</summary>
    protected static int Items() { return SaveManager.InventoryController().GetItemStacks().Sum(s => s.GetQuantity()); }

    /// <summary>Holds a key down for a number of frames, then lets it go.</summary>
    public static void Hold(KeyCode key, int frames)
    {
        // The key is down for exactly `frames` frames, and then one more frame runs so the release
        // is seen. With frames 0, the press never spans a frame.
        Input.SetKey(key, true);
        for (int i = 0; i < frames; i++) Engine.Frame();
        Input.SetKey(key, false);
        Engine.Frame();
    }
}
