/*
 * Drives the hangar's cheat prompt. A key chord opens a PromptPopup, and the typed code is
 * confirmed. The test then checks each code's effect on credits, unlocks, levels, inventory and
 * ship validity, along with the cheater flag and the save file.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CheatTests : GameTest
{
    /// <summary>A game in the hangar, whose canvas holds the cheat controller and its prompt prefab.</summary>
    static ShipScreens.HangarScene OpenHangar()
    {
        ShipScreens.HangarScene hangar = ShipScreens.Hangar();
        NewGame();
        Load(SceneIndex.UI_HANGER);
        hangar.hangar.gameObject.AddComponent<CheatController>().cheatPromptPrefab = Screens.Popup<PromptPopup>();
        return hangar;
    }

    /// <summary>Presses LeftCtrl+LeftAlt+S, types the code into the prompt and confirms it.</summary>
    static void Enter(string code)
    {
        Input.SetKey(KeyCode.LeftControl, true);
        Input.SetKey(KeyCode.LeftAlt, true);
        Input.SetKey(KeyCode.S, true);
        Engine.Frame();
        // Released after the one frame that opens the prompt, so no key is left held for later
        // frames.
        foreach (KeyCode key in new[] { KeyCode.LeftControl, KeyCode.LeftAlt, KeyCode.S }) Input.SetKey(key, false);
        PromptPopup prompt = Object.FindObjectOfType<PromptPopup>();
        Assert.NotNull(prompt);
        prompt.input.text = code;
        prompt.confirmButton.onClick.Invoke();
        // Waits until the confirmed prompt has closed before the caller checks the code's effect.
        Engine.RunUntil(() => Object.FindObjectOfType<PromptPopup>() == null);
    }

    static ItemDataInterface[] Items(bool levels)
    {
        // With levels true this gives every item of LevelDictionary; with false, every item of all
        // other catalogues, each read by ID from 0 to ItemCount - 1.
        return ItemFactory.Instance.dictionaries.Where(d => d is LevelDictionary == levels)
            .SelectMany(d => Enumerable.Range(0, d.ItemCount()).Select(d.Find)).ToArray();
    }

    [Fact]
    public void EachCodeDoesItsWorkFlagsTheCheaterAndSaves()
    {
        ShipScreens.HangarScene hangar = OpenHangar();
        int credits = Player.credits;

        Enter("Two zorkmids!");
        Assert.Equal(credits + 1000000, Player.credits);
        Assert.True(Player.isCheater);
        Assert.Equal(credits + 1000000, Saved().credits);
        Assert.True(Saved().isCheater);

        Enter("Whats in the box???");
        Assert.All(Items(levels: false), item => Assert.True(SaveManager.PlayerController().IsItemUnlock(item), item.GetTitle()));
        // The box code unlocks all non-level items but leaves every level item locked.
        Assert.All(Items(levels: true), item => Assert.True(SaveManager.PlayerController().IsItemLock(item)));

        Enter("You cannot handle my potions");
        Assert.All(Items(levels: true), level => Assert.True(SaveManager.PlayerController().IsLevelUnlock((LevelData)level)));
        // The save file must list every level as unlocked, one entry for each level item.
        Assert.Equal(Items(levels: true).Length, Saved().levelProgression.Count(l => l.unlock));

        Enter("Deep Throat");
        ItemDataInterface[] sellable = Items(levels: false).Where(i => i.IsSellable()).ToArray();
        Assert.Equal(sellable.Length, Saved().inventory.GetItemStacks().Count);
        // Each sellable item gets its own stack of exactly 99.
        Assert.All(sellable, item => Assert.Equal(99, SaveManager.InventoryController().LocateStack(item).GetQuantity()));

        shipSelect blank = hangar.hangar.panels[2];  // a blanked ship is invalid
        blank.deleteButton();
        hangar.confirmDelete.onClick.Invoke();
        Engine.Frame();
        // Choosing the blanked ship blocks level select with the error panel; after "Robot roll
        // call" the same press opens the level select scene.
        blank.setSelected();
        hangar.levelSelect.onClick.Invoke();
        Assert.True(hangar.hangar.shipErrorPanel.activeSelf);
        Enter("Robot roll call");
        hangar.levelSelect.onClick.Invoke();
        Assert.True(Engine.RunUntil(() => Active(SceneIndex.UI_LEVEL_SELECT)));
        NoExceptions();
    }

    [Fact]
    public void AnUnknownCodeDoesNothing()
    {
        OpenHangar();
        int credits = Player.credits;

        // Only the missing "!" separates this from the credits code, so the match must be exact.
        Enter("Two zorkmids");

        Assert.Equal(credits, Player.credits);
        Assert.False(Player.isCheater);
        Assert.False(Saved().isCheater);
        Assert.Empty(Player.inventory.GetItemStacks());
        NoExceptions();
    }
}
