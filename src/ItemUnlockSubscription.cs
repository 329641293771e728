using UnityEngine;

public class ItemUnlockSubscription : SubscriptionAbstract
{
	private ItemDataInterface item;

	/// <param name="item">The item</param>
	public ItemUnlockSubscription(ItemDataInterface item)
	{
		SetItem(item);
	}
	
	/// <summary>
	/// set the item
	/// </summary>
	/// <param name="item"></param>
	public void SetItem(ItemDataInterface item)
	{
		this.item = item;
	}

	/// <summary>
	/// Return the item
	/// </summary>
	/// <returns>The item</returns>
	public ItemDataInterface GetItem()
	{
		return item;
	}

	//
	// SubscriptionAbstract override
	//
	
	public override T GetData<T>()
	{
		return (T)(object)item;
	}

	public override void SetData<T>(T data)
	{
		item = (ItemDataInterface)(object)data;
	}
}
