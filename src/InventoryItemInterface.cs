/// <summary>
/// Interface for InventoryItems.
/// </summary>
public interface InventoryItemInterface : StackableItemInterface
{
	/// <summary>
	/// Returns the name of the item.
	/// </summary>
	/// <returns></returns>
	string getName();
	/// <summary>
	/// Returns the formatted price of the item.
	/// </summary>
	/// <returns></returns>
	string getPrice();
}
