/*
 * Builds the controls screen by hand from a row prefab, a confirm popup and a Save button. It then
 * drives the screen as a player would: clicking a cell, pressing a key, answering the conflict
 * popup and saving. Restart and StartGame show what the saved file gives back, and a config of
 * another type shows that the defaults stand.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class KeyBindingTests : WorldTest
{
    /// <summary>
    /// The binding file lives in the Save folder under Application.dataPath, where the tests write
    /// it, indent it and read it back.
    /// </summary>
    static string BindingFile { get { return Path.Combine(Application.dataPath, "Save", "config-key-binding.xml"); } }

    static GameObject Child(GameObject parent, string name, params System.Type[] components)
    {
        GameObject go = new GameObject(name, components);
        // Passing false keeps the child's local position and scale rather than its world values.
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    // The controls screen as its Inspector holds it: the table of rows (label, keyboard cell, gamepad
    // cell), the generic popup controller with its confirm popup, and the Save button.
    static InputUIController Open(out Button save)
    {
        // Each row has an Action label plus Keyboard and Gamepad cells. Each cell is a Button with
        // a Text child that shows the bound key.
        GameObject rowPrefab = Engine.Prefab("ControlRow", row =>
        {
            row.AddComponent<ControlRowUI>();
            Child(Child(row, "Action"), "Label", typeof(Text));
            foreach (string cell in new[] { "Keyboard", "Gamepad" }) Child(Child(row, cell, typeof(Button)), "Text", typeof(Text));
        });
        // Wires the parts the popup fills, along with its Cancel and Confirm buttons.
        GameObject confirmPrefab = Engine.Prefab("Confirm", go =>
        {
            go.AddComponent<CanvasGroup>();
            go.AddComponent<PopupRenderer>();
            GenericConfirmPopup popup = go.AddComponent<GenericConfirmPopup>();
            popup.header = Child(go, "Header");
            popup.headerText = Child(popup.header, "Title").AddComponent<Text>();
            popup.icon = Child(go, "Icon", typeof(Image));
            popup.body = Child(go, "Body");
            popup.content = Child(popup.body, "Content").AddComponent<Text>();
            popup.footer = Child(go, "Footer");
            popup.cancelButton = Child(popup.footer, "Cancel").AddComponent<Button>();
            popup.confirmButton = Child(popup.footer, "Confirm").AddComponent<Button>();
        });
        InputUIController ui = null;
        Button saveButton = null;
        Engine.Build(() =>
        {
            GameObject canvas = new GameObject("Canvas", typeof(Canvas));
            // The popup controller is handed the confirm prefab, and tests later reach the popup
            // through GenericPopupController.Instance.
            canvas.AddComponent<GenericPopupController>().alertConfirmPrefab = confirmPrefab;
            ui = canvas.AddComponent<InputUIController>();
            ui.rowPrefab = rowPrefab;
            ui.table = Child(canvas, "Table");
            saveButton = Child(canvas, "Save").AddComponent<Button>();
            // Save is wired to OnSaveClick here by hand.
            saveButton.onClick.AddListener(ui.OnSaveClick);
        });
        // One frame passes before any cells are looked up.
        Engine.Frame();
        save = saveButton;
        return ui;
    }

    /// <summary>
    /// Clicks go through OnPointerClick with an event for the current EventSystem, as a pointer
    /// would deliver them.
    /// </summary>
    static void Click(Button b) { b.OnPointerClick(new PointerEventData(EventSystem.current)); }

    static Transform Cell(InputUIController ui, KeyAction action, ControlType type)
    {
        // Rows are matched by the action of their binding, and First throws if no row holds it.
        return ui.table.GetComponentsInChildren<ControlRowUI>().First(r => r.GetKeyBinding().action == action).GetCellByType(type);
    }

    // Clicks the action's cell and presses the key, as the player does.
    static void Rebind(InputUIController ui, KeyAction action, KeyCode key)
    {
        // The cell is clicked first. The key is then held across two frames and released one frame
        // later.
        Click(Cell(ui, action, ControlType.Keyboard).GetComponent<Button>());
        Engine.Frame();
        Input.SetKey(key, true);
        Engine.Frame();
        Engine.Frame();
        Input.SetKey(key, false);
        Engine.Frame();
    }

    /// <summary>
    /// Reads the live keyboard binding from InputMap, not the cell's text.
    /// </summary>
    static KeyCode Key(KeyAction action) { return InputMap.GetKeyBinding(action).GetKeyCode(ControlType.Keyboard); }

    [Fact]
    public void RebindFireConfirmAConflictSaveAndReadItBackAtTheNextStart()
    {
        StartGame();
        InputUIController ui = Open(out Button save);
        // RightControl is the default Fire key.
        Assert.Equal("RightControl", Cell(ui, KeyAction.Fire, ControlType.Keyboard).GetComponentInChildren<Text>().text);

        Rebind(ui, KeyAction.Fire, KeyCode.F);
        Assert.Equal(KeyCode.F, Key(KeyAction.Fire));
        Assert.Equal("F", Cell(ui, KeyAction.Fire, ControlType.Keyboard).GetComponentInChildren<Text>().text);

        // W is already Forward's key, so this binding waits on a confirm popup naming Forward.
        // Fire keeps F until the change is confirmed.
        Rebind(ui, KeyAction.Fire, KeyCode.W);
        GenericConfirmPopup popup = GenericPopupController.Instance.confirm;
        Assert.True(popup.gameObject.activeInHierarchy);
        Assert.Contains("Forward", popup.content.text);
        Assert.Equal(KeyCode.F, Key(KeyAction.Fire));
        Click(popup.confirmButton);
        // Confirming moves W to Fire and leaves Forward unbound, with its cell blank.
        Assert.Equal(KeyCode.W, Key(KeyAction.Fire));
        Assert.Equal(KeyCode.None, Key(KeyAction.Forward));
        Assert.Equal("", Cell(ui, KeyAction.Forward, ControlType.Keyboard).GetComponentInChildren<Text>().text);
        Assert.True(Engine.RunUntil(() => !popup.gameObject.activeSelf));

        Click(save);
        Assert.True(File.Exists(BindingFile));
        NoExceptions();

        // The restart reloads from the saved file, and the changed keys come back. Special and the
        // gamepad Fire button keep their defaults, and only the new key fires.
        Restart();
        StartGame();
        Assert.Equal(KeyCode.W, Key(KeyAction.Fire));
        Assert.Equal(KeyCode.None, Key(KeyAction.Forward));
        Assert.Equal(KeyCode.LeftShift, Key(KeyAction.Special));
        Assert.Equal(KeyCode.JoystickButton0, InputMap.GetKeyBinding(KeyAction.Fire).GetKeyCode(ControlType.Gamepad));
        Input.SetKey(KeyCode.RightControl, true);
        Assert.False(InputMap.GetKeyBinding(KeyAction.Fire).GetKey());
        Input.SetKey(KeyCode.W, true);
        Assert.True(InputMap.GetKeyBinding(KeyAction.Fire).GetKey());
        NoExceptions();

        // Re-saving through XDocument indents the file, and the next start reads it to the same
        // bindings.
        System.Xml.Linq.XDocument.Load(BindingFile).Save(BindingFile);  // the same file indented
        Restart();
        StartGame();
        Assert.Equal(KeyCode.W, Key(KeyAction.Fire));
        Assert.Equal(KeyCode.None, Key(KeyAction.Forward));
    }

    [Fact]
    public void CancellingAConflictKeepsBothBindings()
    {
        StartGame();
        InputUIController ui = Open(out Button save);
        Rebind(ui, KeyAction.Fire, KeyCode.W);
        // Cancelling leaves both keys as they were, and the Fire cell still shows RightControl.
        Click(GenericPopupController.Instance.confirm.cancelButton);

        Assert.Equal(KeyCode.RightControl, Key(KeyAction.Fire));
        Assert.Equal(KeyCode.W, Key(KeyAction.Forward));
        Assert.Equal("RightControl", Cell(ui, KeyAction.Fire, ControlType.Keyboard).GetComponentInChildren<Text>().text);
        NoExceptions();
    }

    [Fact]
    public void AConfigOfAnotherTypeLeavesTheDefaultBindings()
    {
        Directory.CreateDirectory(Path.GetDirectoryName(BindingFile));
        // A configuration whose type is not key bindings is ignored at start.
        File.WriteAllText(BindingFile, "<configuration type=\"audio\"><key-bindings /></configuration>");
        StartGame();
        Assert.Equal(KeyCode.RightControl, Key(KeyAction.Fire));
        Assert.Equal(KeyCode.W, Key(KeyAction.Forward));
        NoExceptions();
    }
}
