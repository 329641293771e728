using UnityEngine;

/// <summary>
/// Provides the functionality needed by any ItemProvider
/// </summary>
public interface ItemProviderInterface
{
	/// <summary>
	/// Tests if the given Item can be created by CreateOption
	/// </summary>
	/// <param name="data">The item we are trying to test</param>
	/// <returns>True if the given Item can be created by CreateOption</returns>
	bool CanProvide(ItemDataInterface data);

	/// <summary>
	/// Tries to create a new instance of Item given that CanProvide returned true
	/// </summary>
	/// <param name="data">The item data that we are trying to provide</param>
	/// <returns>The new Item</returns>
	ItemAbstract Create(ItemDataInterface data);
}
