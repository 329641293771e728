using System;
using System.Runtime.Serialization;
using UnityEngine;

[Serializable]
public class PlayerItemState : ISerializable
{
	[NonSerialized]
	public ItemDataInterface item;

	public bool isLock;

	public PlayerItemState(ItemDataInterface item)
	{
		this.item = item;
		this.isLock = true;
	}
	
	public PlayerItemState(ItemDataInterface item, bool isLock)
	{
		this.item = item;
		this.isLock = isLock;
	}

	// Check the ISerializable interface
	public PlayerItemState(SerializationInfo info, StreamingContext context)
	{
		string data = (string)info.GetValue("item_data", typeof(string));
		this.item = ItemFactory.Instance.Deserialize(data, "|");
		// saves made before the flag was written hold none: those items read as unlocked
		foreach(SerializationEntry entry in info)
		{
			if(entry.Name == "isLock")
			{
				this.isLock = (bool)entry.Value;
			}
		}
	}
	
	// Create a serializable string from the item data to store
	public string itemString
	{
		get { return ItemFactory.Instance.Serialize((ItemDataAbstract)item, "|"); }
	}
	
	#region ISerializable implementation
	public void GetObjectData(SerializationInfo info, StreamingContext context)
	{
		string data = itemString;
		info.AddValue("item_data", data, typeof(string));
		info.AddValue("isLock", isLock);
	}
	#endregion
}
