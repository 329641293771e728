using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Provides the basic functionality needed by any item option
/// </summary>
public interface ItemDataInterface
{
    /// <summary>
    /// Gets the ID of the item
    /// </summary>
    /// <returns>ItemID</returns>
    int GetID();

    /// <summary>
    /// Gets the type of the item
    /// </summary>
    /// <returns></returns>
    string GetItemType();

	/// <summary>
	/// Gets the title of the item
	/// </summary>
	/// <returns>Title</returns>
	string GetTitle();

	/// <summary>
	/// Gets the Descriptio of the item
	/// </summary>
	/// <returns>Description</returns>
	string GetDescription();

	/// <summary>
	/// Enabled determines if an object will show up
	/// </summary>
	/// <returns></returns>
	bool IsEnabled();

	/// <summary>
	/// The price of an item
	/// </summary>
	/// <returns>Price</returns>
	float GetPrice();

	/// <summary>
	/// Is the item sellable, if not, it will just be hidden from the shop
	/// </summary>
	/// <returns></returns>
	bool IsSellable();

	/// <summary>
	/// Grabs the icon of the item
	/// </summary>
	/// <returns></returns>
	Sprite GetIcon();

	/// <summary>
	/// Sets the Icon dynamically in the case that we need to load it dynamically or something weird
	/// </summary>
	/// <param name="set">The Icon we would like to set</param>
	void SetIcon(Sprite set);

	/// <summary>
	/// Checks if the item has an icon
	/// </summary>
	/// <returns>True if the item has an Icon</returns>
	bool HasIcon();

	/// <summary>
	/// Can multiple instances of this item be bought
	/// </summary>
	/// <returns></returns>
	bool CanPurchaseMultiple();

	/// <summary>
	/// Returns the rarity of the item.  Used for when rarity is included in the price output.
	/// </summary>
	/// <returns></returns>
	ItemRarity GetRarity();

	/// <summary>
	/// Returns all the tags in an array
	/// </summary>
	/// <returns></returns>
	string[] ParseTags();

	/// <summary>
	/// Gets the tags in a comma delimited string format
	/// </summary>
	/// <returns></returns>
	string GetTags();

	/// <summary>
	/// Returns the string representation of the object, with every attribute. Used for comparing objects.
	/// </summary>
	/// <returns>String of the object.</returns>
	Dictionary<string, string> toStringAttributes();

	/// <summary>
	/// Compares the string representation of an item to this item.
	/// </summary>
	/// <param name="item"></param>
	/// <returns>True if items are the same, false if they are different.</returns>
	bool CompareItem(ItemDataInterface item);

	/// <summary>
	/// Returns a static hash code based on  the name, icon, and price of
	/// prefab. Used to check if items are the same now.
	/// </summary>
	/// <returns>A hash string.</returns>
	string GetStaticHashCode();
}
