/*
 * Holds a quantity of one item as a plain integer that callers adjust; the add and remove methods
 * return the new quantity.
 */
using UnityEngine;

[System.Serializable]
public class ItemStack : StackableItemInterface {

    public ItemAbstract item_data;
    public int quantity;
    /// <summary>
    /// No method in this class changes it from -1.
    /// </summary>
    protected int max_stack_size = -1;

    public ItemStack (ItemAbstract item) {
        this.item_data = item;
        this.quantity = 1;
    }

    public ItemStack (ItemAbstract item, int q) {
        this.item_data = item; 
        this.quantity = q;
    }

    public int AddQuantity(int amount)
    {
        this.quantity += amount;

        return this.quantity;
    }

    /// <summary>
    /// Applies the amount with no bounds, so the quantity can fall below zero; ItemSlot.Remove
    /// checks for that after removing.
    /// </summary>
    public int RemoveQuantity(int amount)
    {
        this.quantity -= amount;

        return this.quantity;
    }

    public int MaxStackSize()
    {
        return this.max_stack_size;
    }

    public void SetQuantity(int q) {

        this.quantity = q;
    }

    public ItemAbstract GetItem() {

        return this.item_data;
    }

    public void SetItem(ItemAbstract item) {

        this.item_data = item;
    }

    /// <summary>
    /// Reads the wrapped item's data through GetData, so that data must be an ItemDataAbstract.
    /// </summary>
    public ItemDataAbstract GetItemData() {

        return this.item_data.GetData<ItemDataAbstract>();
    }

    public int GetQuantity() {

        return this.quantity ;
    }

}
