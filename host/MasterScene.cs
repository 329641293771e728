/*
 * The MASTER scene (build index 0) as the engine would load it: each object with its components
 * and the Inspector values they need. Scene files are not written, so this builder stands in for
 * the scene; the start program and the tests both use it.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds the MASTER scene's objects in code and sets the Inspector references between them by
/// hand, assigning each field right after its component is added.
/// </summary>
public static class MasterScene
{
    /// <summary>Registers the MASTER scene and loads it, as the player's start does.</summary>
    public static void Start()
    {
        // Registration comes first because StartScene is given only the index, and Build is
        // reached through what was registered under that index.
        Engine.RegisterScene((int)SceneIndex.MASTER, Build);
        Engine.StartScene((int)SceneIndex.MASTER);
    }

    public static void Build()
    {
        new GameObject("OSController").AddComponent<OSController>();

        // Canvas and CanvasScaler are attached as the object is made, and the LoadingController is
        // added on the same object after them.
        GameObject loadingObject = new GameObject("_LoadingMask_", typeof(Canvas), typeof(CanvasScaler));
        LoadingController loading = loadingObject.AddComponent<LoadingController>();
        GameObject mask = new GameObject("LoadingMask", typeof(Image));
        mask.transform.SetParent(loadingObject.transform, false);
        // Both the fade-in and fade-out effects on the mask run for 0.3 seconds.
        mask.AddComponent<InEffect>().duration = 0.3f;
        mask.AddComponent<OutEffect>().duration = 0.3f;
        // The controller is given the child mask, not the canvas object that carries the
        // controller itself.
        loading.loadingObject = mask;

        MasterController master = new GameObject("MasterController").AddComponent<MasterController>();
        master.loadingCtrl = loading;

        // SaveManager, SaveLoadController, PlayerController and InventoryController share this one
        // object, and the three references set below point at these siblings.
        GameObject saveObject = new GameObject("SaveManager");
        SaveManager saveManager = saveObject.AddComponent<SaveManager>();
        SaveLoadController saveLoad = saveObject.AddComponent<SaveLoadController>();
        PlayerController player = saveObject.AddComponent<PlayerController>();
        InventoryController inventory = saveObject.AddComponent<InventoryController>();
        saveManager.saveLoadController = saveLoad;
        saveManager.playerController = player;
        saveManager.inventoryController = inventory;
        // NewPlayer is called twice, so the live player and the new-game defaults each get their
        // own lists, inventory and item states rather than shared ones.
        player.player = NewPlayer();
        saveLoad.newGameDefaults = new SaveFile { player = NewPlayer() };
        // A new game opens the first mission; levelComplete unlocks each next one.
        saveLoad.newGameDefaults.player.levelProgression.Add(new PlayerLevel { levelID = 1, unlock = true });
        // When the ships folder is absent, this is an empty array rather than null.
        saveLoad.defaultShips = DefaultShips();

        new GameObject("EventManager").AddComponent<EventManager>();

        InputMap inputMap = new GameObject("InputMap").AddComponent<InputMap>();
        inputMap.defaultBindings = DefaultBindings();

        GameObject options = new GameObject("Options");
        options.AddComponent<AudioOptionController>();
        options.AddComponent<VideoOptionController>();
        options.AddComponent<GameplayOptionController>();

        new GameObject("TutorialController").AddComponent<TutorialController>();
        DialogManager dialogs = new GameObject("DialogManager").AddComponent<DialogManager>();
        // The dialog panel prefab and the dialog runners are built here, so the manager has both
        // before any dialog is asked for.
        dialogs.dialogGenericPrefab = DialogPanelPrefab();
        dialogs.dialogList = DialogRunners();
        new GameObject("SteamController").AddComponent<SteamController>();
        new GameObject("PlayerObserver").AddComponent<PlayerObserver>();
        new GameObject("EventSystem").AddComponent<EventSystem>();
    }

    /// <summary>One runner prefab per dialog file shipped under Resources/Dialog.</summary>
    static List<DialogManager.DialogList> DialogRunners()
    {
        // With no Resources/Dialog folder, the manager gets an empty list and no runner prefabs.
        string folder = Path.Combine(Application.dataPath, "Resources", "Dialog");
        if (!Directory.Exists(folder)) return new List<DialogManager.DialogList>();
        // The files are sorted by path, so the list order does not depend on the order in which
        // the file system returns them.
        return Directory.GetFiles(folder, "*.json").OrderBy(f => f).Select(f =>
        {
            string key = Path.GetFileNameWithoutExtension(f);
            // The file name without its extension names both the prefab and the Resources path:
            // for example, intro.json gives the key "intro" and loads "Dialog/intro".
            GameObject runner = Engine.Prefab(key, go => go.AddComponent<DialogRunner>().jsonData = Resources.Load<TextAsset>("Dialog/" + key));
            return new DialogManager.DialogList { index = key, runnerPrefab = runner };
        }).ToList();
    }

    /// <summary>The dialog panel: avatar, name, text, next/confirm/close buttons and its overlay.</summary>
    public static GameObject DialogPanelPrefab()
    {
        return Engine.Prefab("DialogPanel", panel =>
        {
            DialogController controller = panel.AddComponent<DialogController>();
            // The child names are the ones Child gives the new objects; each child holds the one
            // component its field is set to.
            controller.avatar = Child<Image>(panel, "character:avatar");
            controller.characterName = Child<Text>(panel, "character:name");
            controller.dialogText = Child<Text>(panel, "dialog:text");
            controller.nextBtn = Child<Button>(panel, "Next");
            controller.confirmBtn = Child<Button>(panel, "Confirm");
            controller.closeBtn = Child<Button>(panel, "Close");
            controller.overlayPrefab = OverlayPrefab();
        });
    }

    /// <summary>The dimming overlay that popups and dialogs put behind themselves.</summary>
    public static GameObject OverlayPrefab()
    {
        return Engine.Prefab("Overlay", go =>
        {
            go.AddComponent<Image>();
            go.AddComponent<CanvasGroup>();
            go.AddComponent<OverlayController>();
        });
    }

    /// <summary>Adds a child object holding one component, as a scene or prefab holds it.</summary>
    public static T Child<T>(GameObject parent, string name) where T : Component
    {
        GameObject child = new GameObject(name);
        // Passing false keeps the child's local position, rotation and scale as set, instead of
        // adjusting them to keep its world placement.
        child.transform.SetParent(parent.transform, false);
        return child.AddComponent<T>();
    }

    static Player NewPlayer()
    {
        // Each call makes a new blueprint list, inventory and item states, so no two players share
        // them.
        return new Player { blueprints = new List<string>(), inventory = new Inventory(20), itemStates = new PlayerItemStates() };
    }

    /// <summary>The three default ships shipped under Content/Ships/Player.</summary>
    static TextAsset[] DefaultShips()
    {
        string folder = Path.Combine(Application.dataPath, "Content", "Ships", "Player");
        // A missing folder gives no default ships; otherwise each .ship file becomes a TextAsset
        // named after its file name, in path order.
        if (!Directory.Exists(folder)) return new TextAsset[0];
        return Directory.GetFiles(folder, "*.ship").OrderBy(f => f)
            .Select(f => new TextAsset(File.ReadAllText(f)) { name = Path.GetFileNameWithoutExtension(f) }).ToArray();
    }

    static List<InputMap.BindingDefault> DefaultBindings()
    {
        // In each array, the first key is the keyboard binding and the second is the gamepad
        // binding, so every entry must hold exactly two keys.
        var keys = new Dictionary<KeyAction, KeyCode[]>
        {
            { KeyAction.Forward, new[] { KeyCode.W, KeyCode.JoystickButton4 } },
            { KeyAction.Back, new[] { KeyCode.S, KeyCode.JoystickButton5 } },
            { KeyAction.Left, new[] { KeyCode.A, KeyCode.JoystickButton6 } },
            { KeyAction.Right, new[] { KeyCode.D, KeyCode.JoystickButton8 } },
            { KeyAction.Fire, new[] { KeyCode.RightControl, KeyCode.JoystickButton0 } },
            { KeyAction.Special, new[] { KeyCode.LeftShift, KeyCode.JoystickButton1 } },
            { KeyAction.Start, new[] { KeyCode.P, KeyCode.JoystickButton7 } },
            { KeyAction.Change, new[] { KeyCode.Tab, KeyCode.JoystickButton3 } },
        };
        // Each action becomes one default with two bindings, keyboard first: for example, Fire
        // gives RightControl for Keyboard and JoystickButton0 for Gamepad.
        return keys.Select(k => new InputMap.BindingDefault
        {
            action = k.Key,
            bindingType = new List<BindingType>
            {
                new BindingType { controlType = ControlType.Keyboard, key = k.Value[0] },
                new BindingType { controlType = ControlType.Gamepad, key = k.Value[1] },
            },
        }).ToList();
    }
}
