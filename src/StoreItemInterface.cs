using UnityEngine;

/// <summary>
/// Provides the base functionality needed to create a store item that is able to be bought.
/// </summary>
public interface StoreItemInterface : ItemDataInterface
{
	/// <summary>
	/// Can multiple instances of this item be bought
	/// </summary>
	/// <returns></returns>
	bool CanPurchaseMultiple();
}
