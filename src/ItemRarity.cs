/// <summary>
/// Represents all the different item rarity.
/// These are one-indexed and any outside of the range will return empty.
/// </summary>
public enum ItemRarity : int
{
	/// <summary>
	/// Default is 0, outside the one-indexed range of Common to Legendary.
	/// </summary>
	Default	 = 0,
	Common	 = 1,
	Uncommon = 2,
	Rare	 = 3,
	Legendary= 4
}
