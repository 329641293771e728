/// <summary>
/// Interface for stackableitems. Use of StackableItem abstract is suggested for making StackableItems.
/// </summary>
public interface StackableItemInterface
{
	/// <summary>
	/// Adds the specified amount of quantity to the item.
	/// </summary>
	/// <param name="amount">Amount to add.</param>
	/// <returns>True if there the maximum stack size has been exceeded. False if otherwise. </returns>
	int AddQuantity(int amount);
	/// <summary>
	/// Removes the specified amount from a quantity of an item.
	/// </summary>
	/// <param name="amount">Amount to remove.</param>
	/// <returns>Amount failed to remove. 0 if successful.</returns>
	int RemoveQuantity(int amount);
	/// <summary>
	/// Gets the maximum stack size of the item.
	/// </summary>
	/// <returns>Max stack size.</returns>
	int MaxStackSize();
	/// <summary>
	/// Sets the quantity.
	/// </summary>
	/// <param name="q">The quantity to set.</param>
	void SetQuantity(int q);
	/// <summary>
	/// Returns the amount of items in the stack.
	/// </summary>
	/// <returns>Amount in quantity.</returns>
	int GetQuantity();
	/// <summary>
	/// Gives an instance of the item this container holds.
	/// </summary>
	/// <returns>Instance of the item in the container.</returns>
	ItemAbstract GetItem();
	/// <summary>
	/// Sets the item this container holds. Should only be used for initialization. Should only contain 1 of the item.
	/// </summary>
	/// <param name="item">Instance of the item.</param>
	void SetItem(ItemAbstract item);
	/// <summary>
	/// Returns the data of the item
	/// </summary>
	/// <returns></returns>
	ItemDataAbstract GetItemData();
}
