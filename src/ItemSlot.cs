/*
 * A slot holds at most one item stack. Merging adds to the quantity of the same item, and removing
 * clears the slot once its stack runs out. The static helpers build new stacks that share the
 * source's ItemAbstract.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ItemSlot  {

    public StackableItemInterface item;

    public bool IsEmpty() {
        return null == this.item;
    }

    public void Set(StackableItemInterface stack_item) {

        this.item = stack_item;
    }

    /// <summary>
    /// An empty slot takes the given stack itself, not a copy. Otherwise quantities are added only
    /// when CompareItem finds the same type and ID, and the incoming stack is left unchanged.
    /// </summary>
    public bool Merge(StackableItemInterface stack_item) {

        if (this.item == null) {
            this.Set(stack_item);
            return true;
        }

        ItemDataInterface thisItem = this.item.GetItemData();
        ItemDataInterface mergeItem = stack_item.GetItemData();
        if(! thisItem.CompareItem(mergeItem)) {

            return false;
        }

        this.item.AddQuantity(stack_item.GetQuantity());

        return true;
    }

    public StackableItemInterface GetStack() {

        return this.item;
    }

    public ItemDataAbstract GetItemData() {

        return this.item.GetItemData();
    }

    public StackableItemInterface Remove(int quantity) {

        return this.Remove(quantity, true);
    }

    /// <summary>
    /// Reduces the slot's own stack and returns it, so the result shows what is left: a stack of 5
    /// with Remove(2) comes back holding 3. At 0 or below, the slot is cleared when dropIfEmpty is
    /// set.
    /// </summary>
    public StackableItemInterface Remove(int quantity, bool dropIfEmpty) {

        StackableItemInterface item = this.GetStack ();
        if (item == null) {
            return null;
        }

        item.RemoveQuantity(quantity);
        if(dropIfEmpty && item.GetQuantity() <= 0)
        {
            this.Clear();
        }

        return item;
    }

    public void Clear() {
        this.item = null;
    }

    public static ItemStack Create(ItemAbstract item, int quanity = 1) {

        return new ItemStack (item, quanity);
    }

    public static ItemStack Copy(ItemSlot solt) {

        if (solt.IsEmpty()) {
            return null;
        }
        
        return ItemSlot.Copy(solt.GetStack());

    }

    public static ItemStack Copy(StackableItemInterface stack) {
        
        return ItemSlot.Create(stack.GetItem(), stack.GetQuantity());

    }
}
