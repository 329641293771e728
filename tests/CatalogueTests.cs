/*
 * Exercises the item catalogues through ItemFactory. It covers the item count per type and the
 * round trip of every item through Serialize, Deserialize and Create. It saves an inventory with
 * unlocks and locks and loads it into a restarted game. It also turns a gift design file into
 * unlocked, saved stacks. Inventories are compared as sorted lines of text, so the order of stacks
 * does not matter.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using Xunit;

public class CatalogueTests : GameTest
{
    /// <summary>
    /// Each stack becomes "type title xquantity", and the lines are sorted, so two inventories
    /// compare equal whenever they hold the same stacks in any order.
    /// </summary>
    static string[] Stacks(IEnumerable<StackableItemInterface> stacks)
    {
        return stacks.Select(s => s.GetItemData().GetItemType() + " " + s.GetItemData().GetTitle() + " x" + s.GetQuantity()).OrderBy(s => s).ToArray();
    }

    [Fact]
    public void TheCataloguesLoadAndEveryItemSerializesBack()
    {
        ItemFactory factory = ItemFactory.Instance;

        // Each entry is the dictionary's type name with "Dictionary" replaced by a space, followed
        // by its count: a HullDictionary holding 7 items gives "Hull 7".
        Assert.Equal(new[] { "Equipment 19", "Hull 7", "Level 12", "Misc 3", "Projectile 14", "System 12" },
            factory.dictionaries.Select(d => d.GetType().Name.Replace("Dictionary", " ") + d.ItemCount()).OrderBy(s => s));
        foreach (ItemDictionaryAbstract dictionary in factory.dictionaries)
            for (int i = 0; i < dictionary.ItemCount(); i++)
            {
                ItemDataAbstract item = (ItemDataAbstract)dictionary.Find(i);
                Assert.Equal(i, item.GetID());
                // Same, not Equal: a serialized item must come back as the catalogue's own
                // instance, and a created item must point to it.
                Assert.Same(item, factory.Deserialize(factory.Serialize(item)));
                Assert.Same(item, factory.Create(item).data);
            }
    }

    [Fact]
    public void AnInventoryAndUnlocksSavedAndLoadedBackHoldTheSameItems()
    {
        NewGame();
        ItemDictionaryAbstract[] dictionaries = ItemFactory.Instance.dictionaries;
        for (int i = 0; i < dictionaries.Length; i++)
        {
            // For dictionary i, the last item is added with quantity i + 1 and unlocked, and item
            // 0 is locked, so every catalogue gets a stack of its own quantity and both states.
            ItemDataInterface item = dictionaries[i].Find(dictionaries[i].ItemCount() - 1);
            SaveManager.InventoryController().AddMerge(ItemFactory.Instance.Create(item), i + 1);
            SaveManager.PlayerController().UnlockItem(item);
            SaveManager.PlayerController().LockItem(dictionaries[i].Find(0));
        }
        SaveManager.SaveController().Save();
        string[] stacks = Stacks(SaveManager.InventoryController().GetItemStacks());
        Restart();

        StartGame();
        SaveManager.SaveController().Load();

        Assert.Equal(stacks, Stacks(SaveManager.InventoryController().GetItemStacks()));
        foreach (ItemDictionaryAbstract dictionary in dictionaries)
        {
            Assert.True(SaveManager.PlayerController().IsItemUnlock(dictionary.Find(dictionary.ItemCount() - 1)));
            Assert.True(SaveManager.PlayerController().IsItemLock(dictionary.Find(0)));
        }
        NoExceptions();
    }

    [Fact]
    public void GiftFileUnlocksAndAddsEachPartTheDesignNamesAndSaves()
    {
        NewGame();
        JsonElement design = JsonDocument.Parse(File.ReadAllText(OSController.DefaultShipsPath() + "/Default1.ship")).RootElement;
        // Counts the cells for each item over three layers of comma-separated IDs, looking each ID
        // up in the matching dictionary; empty entries are skipped, so "4,4,,9" counts item 4
        // twice and item 9 once.
        var parts = new[] { ("gridString", typeof(HullDictionary)), ("systemString", typeof(SystemDictionary)), ("weaponString", typeof(EquipmentDictionary)) }
            .SelectMany(layer => design.GetProperty(layer.Item1).GetString().Split(',').Where(c => c != "")
                .Select(c => ItemFactory.Instance.dictionaries.Single(d => d.GetType() == layer.Item2).Find(int.Parse(c))))
            .GroupBy(item => item).ToDictionary(g => g.Key, g => g.Count());

        SaveManager.InventoryController().giftFile("/Default1.ship");

        InventoryController inventory = SaveManager.InventoryController();
        Assert.Equal(parts.Count, inventory.GetItemStacks().Count);
        foreach (var part in parts)
        {
            Assert.Equal(part.Value, inventory.LocateStack(part.Key).GetQuantity());
            Assert.True(SaveManager.PlayerController().IsItemUnlock(part.Key), part.Key.GetTitle());
        }
        // Saved() reads back what was written, so the gift must have been saved as well as
        // applied.
        Assert.Equal(Stacks(inventory.GetItemStacks()), Stacks(Saved().inventory.GetItemStacks()));
        Assert.All(parts.Keys, item => Assert.True(Saved().itemStates.IsUnlock(item)));
        NoExceptions();
    }
}
