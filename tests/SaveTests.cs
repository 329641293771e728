/*
 * Drives the title screen in single-save mode or save-list mode, starts games through the name
 * prompt typed one key at a time, and checks what lands on disk and in SaveManager. The tests
 * cover a new save's meta, its ship blueprint files and the tutorial start, loading the latest
 * save or a save picked from the list, and deleting rows. They also check that credits, blueprints
 * and inventory survive a restart. One test rewrites a save with BinaryFormatter, using
 * InventoryWithNote as a surrogate that adds a System.Version beside an inventory's own data, and
 * expects loading to throw a SerializationException and stay off the hangar.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using Object = UnityEngine.Object;

public class SaveTests : WorldTest
{
    static string SavePath { get { return Path.Combine(Application.dataPath, "Save"); } }

    /// <summary>
    /// The title, tutorial and hangar scenes are registered before StartGame; clicking Story opens
    /// the panel that holds New Game and Load.
    /// </summary>
    static TitleMenuController OpenTitle(bool singleSave)
    {
        Screens.Title(singleSave);
        Screens.Scene(SceneIndex.UI_START_TUTORIAL);
        Screens.Scene(SceneIndex.UI_HANGER);
        StartGame();
        TitleMenuController title = Object.FindObjectOfType<TitleMenuController>();
        title.storyButton.onClick.Invoke();
        return title;
    }

    static void NewGame(TitleMenuController title, string name)
    {
        title.NewGameButton.onClick.Invoke();
        PromptPopup prompt = Object.FindObjectOfType<PromptPopup>();
        // Waits 90 frames for the prompt before typing.
        Engine.RunUntil(() => false, 90);
        foreach (char c in name)  // typed a key at a time, as a player types
        {
            // Unity's KeyCode values for letters equal their lowercase character codes, so each
            // character is pressed as its own key while the input text grows by that character.
            Input.SetKey((KeyCode)char.ToLower(c), true);
            prompt.input.text += c;
            Engine.Frame();
            Input.SetKey((KeyCode)char.ToLower(c), false);
        }
        prompt.confirmButton.onClick.Invoke();
        // Confirming the name saves the game and loads the tutorial scene.
        Assert.True(Engine.RunUntil(() => Active(SceneIndex.UI_START_TUTORIAL)));
    }

    /// <summary>Clicks a save list row's delete and confirms it.</summary>
    static void Delete(LoadGameStub row)
    {
        row.OnDeleteClick();
        // The confirm popup is the one popup that is not a PromptPopup; Single throws if there is
        // none or more than one.
        Object.FindObjectsOfType<GenericConfirmPopup>().Single(p => !(p is PromptPopup)).confirmButton.onClick.Invoke();
    }

    [Fact]
    public void NewGameSavesTheNamedGameWithThreeDefaultShipsAndStartsTheTutorial()
    {
        NewGame(OpenTitle(singleSave: true), "Kestrel Wing");

        SaveLoadController save = SaveManager.SaveController();
        SaveFileMeta meta = save.GetAllMeta().Single();
        Assert.Equal("Kestrel Wing", meta.name);
        Assert.True(meta.GetFileInfo().Exists);
        Player player = SaveManager.PlayerController().player;
        Assert.Same(save.current.player, player);
        Assert.Equal(3, player.blueprints.Count);
        // Each of the three blueprints exists as a file under ShipSavePath, and Save/Ships holds
        // exactly three .ship files.
        foreach (string ship in player.blueprints) Assert.True(File.Exists(OSController.ShipSavePath() + ship), ship);
        Assert.Equal(3, Directory.GetFiles(Path.Combine(SavePath, "Ships"), "*.ship").Length);
        Assert.Equal(TutorialController.TutorialStep.INTRO, TutorialController.GetCurrentStep());
        NoExceptions();
    }

    [Fact]
    public void AnEmptyNameSavesAsNewGame()
    {
        NewGame(OpenTitle(singleSave: true), "");

        // A blank name is saved under the name "New game".
        Assert.Equal("New game", SaveManager.SaveController().GetAllMeta().Single().name);
    }

    [Fact]
    public void LoadContinuesTheLatestSaveInTheHangar()
    {
        NewGame(OpenTitle(singleSave: true), "Ace");
        // The changed credits are saved explicitly before Restart, and the hangar scene is
        // registered again before the title is reopened.
        SaveManager.PlayerController().player.credits = 1234;
        SaveManager.SaveController().Save();
        Restart();
        Screens.Scene(SceneIndex.UI_HANGER);

        TitleMenuController title = OpenTitle(singleSave: true);
        Assert.True(title.LoadGameButton.interactable);
        title.LoadGameButton.onClick.Invoke();
        Assert.True(Engine.RunUntil(() => Active(SceneIndex.UI_HANGER)));

        Assert.Equal(1234, SaveManager.PlayerController().player.credits);
        Assert.Same(SaveManager.SaveController().current.player, SaveManager.PlayerController().player);
        NoExceptions();
    }

    [Fact]
    public void WithNoSaveLoadIsGreyedAndLoadsNothing()
    {
        TitleMenuController title = OpenTitle(singleSave: true);

        // With no save, Load is not interactable; invoking its onClick anyway loads no hangar
        // within 10 frames.
        Assert.False(title.LoadGameButton.interactable);
        title.LoadGameButton.onClick.Invoke();
        Engine.RunUntil(() => false, 10);
        Assert.False(IsLoaded(SceneIndex.UI_HANGER));
    }

    [Fact]
    public void TheSaveListLoadsAPickedSaveAndDeletesAnother()
    {
        NewGame(OpenTitle(singleSave: false), "First");
        Restart();
        NewGame(OpenTitle(singleSave: false), "Second");
        // First's meta is kept so its file path can be compared after it is loaded from the list.
        SaveFileMeta first = SaveManager.SaveController().GetAllMeta().First(m => m.name == "First");
        Restart();
        TitleMenuController title = OpenTitle(singleSave: false);

        title.LoadGameButton.onClick.Invoke();
        Engine.Frame();
        LoadGameStub[] rows = Object.FindObjectsOfType<LoadGameStub>();
        Assert.Equal(new[] { "First", "Second" }, rows.Select(r => r.GetMeta().name).OrderBy(n => n));
        // A row's file name text begins with the save's name followed by " (".
        Assert.StartsWith("First (", rows.First(r => r.GetMeta().name == "First").fileName.text);

        LoadGameStub second = rows.First(r => r.GetMeta().name == "Second");
        Delete(second);
        Assert.Equal("First", SaveManager.SaveController().GetAllMeta().Single().name);
        // Deleting Second removes it from the meta list and deletes its file.
        Assert.False(second.GetMeta().GetFileInfo().Exists);

        LoadGameStub row = rows.First(r => r.GetMeta().name == "First");
        // The row's first child is selected before its button is clicked, as a player's selection
        // would be.
        EventSystem.current.SetSelectedGameObject(row.transform.GetChild(0).gameObject);
        row.GetComponentInChildren<UnityEngine.UI.Button>().onClick.Invoke();
        Assert.True(Engine.RunUntil(() => Active(SceneIndex.UI_HANGER)));
        Assert.Equal("First", SaveManager.SaveController().current.name);
        Assert.Equal(first.GetFileInfo().FullName, SaveManager.SaveController().current.meta.GetFileInfo().FullName);
    }

    [Fact]
    public void ASaveWhoseFileIsGoneIsDeletedFromTheList()
    {
        NewGame(OpenTitle(singleSave: false), "Lost");
        // The save's file is deleted while its meta remains, so the list still shows a row that
        // can be deleted, leaving no meta.
        SaveManager.SaveController().current.meta.GetFileInfo().Delete();
        Restart();
        TitleMenuController title = OpenTitle(singleSave: false);

        title.LoadGameButton.onClick.Invoke();
        Engine.Frame();
        Delete(Object.FindObjectOfType<LoadGameStub>());
        Assert.Empty(SaveManager.SaveController().GetAllMeta());
    }

    [Fact]
    public void ASaveSurvivesARestart()
    {
        NewGame(OpenTitle(singleSave: true), "Ace");
        Player player = SaveManager.PlayerController().player;
        player.credits = 77;
        // Item 0 of the first dictionary that has items is added as a stack of 2, and the count is
        // checked to be 2 after reloading.
        ItemDataInterface data = ItemFactory.Instance.dictionaries.First(d => d.ItemCount() > 0).Find(0);
        SaveManager.InventoryController().Add(ItemFactory.Instance.Create(data), 2);
        SaveManager.SaveController().Save();
        string[] blueprints = player.blueprints.ToArray();
        Restart();

        TitleMenuController title = OpenTitle(singleSave: true);
        title.LoadGameButton.onClick.Invoke();
        Assert.True(Engine.RunUntil(() => Active(SceneIndex.UI_HANGER)));

        Player loaded = SaveManager.PlayerController().player;
        Assert.Equal(77, loaded.credits);
        Assert.Equal(blueprints, loaded.blueprints);
        Assert.Equal(2, loaded.inventory.GetItemStacks().Sum(s => s.GetQuantity()));
    }

    [Fact]
    public void ASaveHoldingATypeThatIsNotTheGamesIsRefusedAtLoad()
    {
        NewGame(OpenTitle(singleSave: true), "Ace");
        SaveFile save = SaveManager.SaveController().current;
        SurrogateSelector selector = new SurrogateSelector();
        // The surrogate takes over the writing of Inventory, so the rewritten save file holds an
        // extra value of a type that is not the game's.
        selector.AddSurrogate(typeof(Inventory), new StreamingContext(StreamingContextStates.All), new InventoryWithNote());
        using (FileStream stream = save.meta.GetFileInfo().Create())
            new BinaryFormatter { SurrogateSelector = selector }.Serialize(stream, save);
        Restart();

        TitleMenuController title = OpenTitle(singleSave: true);
        Assert.Throws<SerializationException>(() => title.LoadGameButton.onClick.Invoke());
        Engine.RunUntil(() => false, 10);
        Assert.False(IsLoaded(SceneIndex.UI_HANGER));
    }

    /// <summary>Writes an inventory as the game does, with a plain .NET object beside its slots.</summary>
    class InventoryWithNote : ISerializationSurrogate
    {
        /// <summary>
        /// Writes the inventory's own data, then adds a System.Version under "note".
        /// </summary>
        public void GetObjectData(object obj, SerializationInfo info, StreamingContext context)
        {
            ((Inventory)obj).GetObjectData(info, context);
            info.AddValue("note", new Version(1, 0));
        }

        /// <summary>
        /// The selector is used only to serialize in this test, so this method returns null and is
        /// never called.
        /// </summary>
        public object SetObjectData(object obj, SerializationInfo info, StreamingContext context, ISurrogateSelector selector) { return null; }
    }
}
