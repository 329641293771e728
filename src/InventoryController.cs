/*
 * Fronts the player's inventory for the rest of the game. Adds, merged adds, drops and successful
 * removals go to the held Inventory and are then broadcast through EventManager as an
 * ItemSubscription, so listeners see each change. The Inventory is taken from the player
 * controller in Awake and replaced whenever a save loads or a new game starts, so every call acts
 * on the current save. Lookups by ID keep only stacks whose data is exactly the requested runtime
 * type. giftFile reads a ship design file, unlocks and grants every part it names, then saves.
 */
using UnityEngine;
using System.Collections.Generic;

public class InventoryController : MonoBehaviour {

    public ItemUIMap uiMap;

    /// <summary>
    /// Set in Awake and swapped out on each load, so slots or stacks a caller fetched earlier may
    /// belong to the previous save.
    /// </summary>
    Inventory inventory;

    SaveLoadController saveLoadController;

    public int default_size = 20;

    private void Awake()
    {
        // Taking the inventory from the player controller here means the controller has one to
        // work on before any load event arrives.
        inventory = SaveManager.PlayerController().GetInventory();
    }

    /// <summary>
    /// Returns false when no stack holds the item, or when the found stack's data is a different
    /// object from soldItem; otherwise the stack overload decides.
    /// </summary>
    public bool CheckQuantityOnHand(ItemDataInterface soldItem, int qty)
    {
        StackableItemInterface currentStack = this.inventory.LocateStack (soldItem);
        if(currentStack == null) {
            return false;
        }
        ItemDataInterface stackItem = currentStack.GetItemData();
        // ItemDataInterface is an interface, so this compares references, not the type-and-ID
        // match that CompareItem makes.
        if(stackItem != soldItem){

            Debug.LogError("[INVENTORY] " + stackItem.GetTitle() + " does not equal " + soldItem.GetTitle()+". This should never happen");
            return false;
        }
        return CheckQuantityOnHand(currentStack, qty);
    }

    /// <summary>
    /// True when the stack holds at least qty: with 5 on hand, qty 5 passes and qty 6 fails.
    /// </summary>
    public bool CheckQuantityOnHand(StackableItemInterface currentStack, int qty)
    {
        if(qty > currentStack.GetQuantity())
        {
            return false;
        }
        
        return true;
    }

    public void OnGameLoaded(SaveFile save)
    {
        // Every later call now works on the loaded save's inventory.
        this.inventory = save.player.inventory;
    }

    public void OnNewLoaded(SaveFile save)
    {
        // A new game swaps in the fresh save's inventory in the same way.
        this.inventory = save.player.inventory;
    }

    public List<ItemSlot> GetSlots()
    {
        return this.inventory.slots;
    }

    public StackableItemInterface LocateStack(ItemDataInterface item)
    {
        return this.inventory.LocateStack(item);
    }

    public ItemSlot LocateSlot(ItemDataInterface data)
    {
        return this.inventory.LocateSlot(data);
    }

    /// <summary>
    /// The event carries the same item object that was added, along with q.
    /// </summary>
    public void Add (ItemAbstract item, int q = 1) {

        Debug.Log("adding " + item.GetName() + " amount : " + q);

        this.inventory.Add(item, q);

        EventManager.Broadcast("inventory.add", this.CreateItemSubscription(item, q));
    }

    /// <summary>
    /// Works like Add but uses the inventory's merging add and the inventory.add.merge event;
    /// giftFile grants parts through here.
    /// </summary>
    public void AddMerge (ItemAbstract item, int q = 1) {

        Debug.Log("adding merge " + item.GetName() + " amount : " + q);

        this.inventory.AddMerge(item, q);

        EventManager.Broadcast("inventory.add.merge", this.CreateItemSubscription(item, q));
    }

    /// <summary>
    /// inventory.drop is always broadcast with quantity 0 and a fresh item built from the data,
    /// whatever the inventory returns.
    /// </summary>
    public StackableItemInterface Drop(ItemDataInterface item)
    {

        StackableItemInterface droppedStack = this.inventory.Drop(item);

        EventManager.Broadcast("inventory.drop", this.CreateItemSubscription(item, 0));

        return droppedStack;
    }

    /// <summary>
    /// Nothing is broadcast when the inventory returns null; otherwise the event carries the
    /// removed stack's item and the requested q, not the stack's remaining quantity.
    /// </summary>
    public StackableItemInterface Remove (ItemDataInterface item, int q = 1) {

        StackableItemInterface remItem = this.inventory.Remove(item, q);

        if (remItem == null) {
            return null;
        }

        EventManager.Broadcast("inventory.remove", this.CreateItemSubscription(remItem.GetItem(), q));

        return remItem;
    }

    /// <summary>
    /// ItemFactory wraps the data in a new ItemAbstract, so events always carry an item rather than
    /// bare data.
    /// </summary>
    public ItemSubscription CreateItemSubscription(ItemDataInterface item, int q = 0) {
        return this.CreateItemSubscription(ItemFactory.Instance.Create(item), q);
    }

    public ItemSubscription CreateItemSubscription(ItemAbstract item, int q = 0) {
        return new ItemSubscription(item, q);
    }

    public List<StackableItemInterface> GetItemStacks() {

        return this.inventory.GetItemStacks();
    }

    /// <summary>
    /// Returns the first stack whose data has this ID and whose runtime type is exactly T. A
    /// subclass of T does not match, and null means no match.
    /// </summary>
    public StackableItemInterface GetItemByID<T>(int id) where T : class{

        System.Type type = typeof(T);

        List<StackableItemInterface> itemStacks = this.inventory.GetItemStacks();

        for (int i = 0; i < itemStacks.Count; i++) {

            ItemDataInterface item = itemStacks[i].GetItemData();
            if(item.GetID() != id)
            {
                continue;
            }

            if(type == item.GetType()) {

                return itemStacks[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Collects, in inventory order, every stack that matches both the ID and the exact type T; the
    /// list is empty when none match.
    /// </summary>
    public List<StackableItemInterface> GetItemsByID<T>(int id) where T : class {

        System.Type type = typeof(T);

        List<StackableItemInterface> itemStacks = this.inventory.GetItemStacks();

        List<StackableItemInterface> foundStacks = new List<StackableItemInterface>();

        for (int i = 0; i < itemStacks.Count; i++) {

            ItemDataInterface item = itemStacks[i].GetItemData();
            if(item.GetID() != id)
            {
                continue;
            }

            if(type == item.GetType()) {

                foundStacks.Add(itemStacks[i]);
            }
        }

        return foundStacks;
    }

    /// <summary>
    /// Sums the quantities of the matching stacks: two stacks of 3 and 4 give 7, and no match gives
    /// 0.
    /// </summary>
    public int GetQuantityByID<T>(int id) where T : class {

        List<StackableItemInterface> itemStacks = this.GetItemsByID<T>(id);

        int totalQty = 0;
        for (int i = 0; i < itemStacks.Count; i++) {

            totalQty += itemStacks[i].GetQuantity();
        }

        return totalQty;
    }

    /// <summary>
    /// Reads the file under the default ships path and parses it with SimpleJSON, then walks a
    /// gridSize by gridSize grid in the hull, system and weapon layers. Each non-empty cell holds
    /// an index into the matching catalogue's items list. Each part is unlocked through an
    /// item.unlock broadcast and then added with AddMerge, so repeated parts stack.
    /// </summary>
    public void giftFile(string filePath)
    {
        FileInput gifterInput = new FileInput();

        gifterInput.getFile(OSController.DefaultShipsPath() + filePath);

        SimpleJSON.JSONNode data = SimpleJSON.JSON.Parse(gifterInput.FileContents);
        Debug.Log(gifterInput.FileContents);
        if(gifterInput.FileContents != null)
        {

            // gridSize must parse as an integer, or int.Parse throws before anything is granted.
            int gridSize = int.Parse(data["gridSize"].Value);

            string gridBlocks = data["gridString"].Value;
            string systemBlocks = data["systemString"].Value;
            string colorBlocks = data["colorString"].Value;
            string mirrorBlocks = data["mirrorString"].Value;
            string rotationBlocks = data["rotationString"].Value;
            string weaponsBlocks = data["weaponString"].Value;

            // Splits on the comma character. Each layer must hold at least gridSize*gridSize
            // entries, with an empty entry for each empty cell.
            string[] gridBlockArray = gridBlocks.Split(","[0]);
            string[] systemBlockArray = systemBlocks.Split(","[0]);
            string[] weaponBlockArray = weaponsBlocks.Split(","[0]);

            // These catalogues supply the items lists that the cell values index into.
            HullDictionary hulldict = (HullDictionary)ItemFactory.Instance.FindDictionary<HullDictionary>();
            SystemDictionary sysdict = (SystemDictionary)ItemFactory.Instance.FindDictionary<SystemDictionary>();
            EquipmentDictionary weapondict = (EquipmentDictionary)ItemFactory.Instance.FindDictionary<EquipmentDictionary>();

            ItemAbstract newItem;
            ItemUnlockSubscription unlockSub;

            int index;
            for(int j=0; j<gridSize; j++)
            {
                for(int i=0; i<gridSize; i++)
                {
                    
                    // Cells are numbered row by row: with gridSize 4, row j=2 and column i=1 give
                    // 2*4+1 = 9.
                    index = (j*gridSize)+i;

                    if(gridBlockArray[(j*gridSize)+i]!=null&&gridBlockArray[(j*gridSize)+i]!=string.Empty)
                    {
                        
                        // The cell text must parse to a valid position in hulldict.items; the
                        // system and weapon layers follow the same rule for their own catalogues.
                        newItem = ItemFactory.Instance.Create(hulldict.items[int.Parse(gridBlockArray[index])]);
                        unlockSub = new ItemUnlockSubscription(newItem.data);
                        // The unlock is broadcast before the add, so listeners see the part
                        // unlocked before it enters the inventory.
                        EventManager.Broadcast("item.unlock", unlockSub);
                        AddMerge(newItem);

                    }

                    if(systemBlockArray[(j*gridSize)+i]!=null&&systemBlockArray[(j*gridSize)+i]!=string.Empty)
                    {

                        newItem = ItemFactory.Instance.Create(sysdict.items[int.Parse(systemBlockArray[index])]);
                        unlockSub = new ItemUnlockSubscription(newItem.data);
                        EventManager.Broadcast("item.unlock", unlockSub);
                        AddMerge(newItem);

                    }

                    if(weaponBlockArray[(j*gridSize)+i]!=null&&weaponBlockArray[(j*gridSize)+i]!=string.Empty)
                    {

                        newItem = ItemFactory.Instance.Create(weapondict.items[int.Parse(weaponBlockArray[index])]);
                        unlockSub = new ItemUnlockSubscription(newItem.data);
                        EventManager.Broadcast("item.unlock", unlockSub);
                        AddMerge(newItem);
                    }
                }
            }

            // The save is written once, after every cell has been granted.
            SaveLoadController sc = SaveManager.SaveController();

            sc.Save();
        }
    }
}
