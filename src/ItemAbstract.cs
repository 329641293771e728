/*
 * Base for every item wrapper. It holds one data object and serializes it through ItemFactory as a
 * single string rather than field by field. Subclasses supply typed access and a serialization
 * constructor that chains to this one.
 */
using UnityEngine;

[System.Serializable]
public abstract class ItemAbstract : System.Runtime.Serialization.ISerializable {

	/// <summary>
	/// Kept out of default serialization; GetObjectData writes it as the item_data string instead.
	/// </summary>
	[System.NonSerialized]
	public ItemDataInterface data;

	public abstract T GetData<T>();
    public abstract void SetData<T>(T data);

    public ItemAbstract() {}

    /// <summary>
    /// Restores the data by passing the stored item_data string to ItemFactory for deserialization.
    /// </summary>
    public ItemAbstract(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {

        string serialized_item_data = (string) info.GetValue("item_data", typeof(string));
        this.data = ItemFactory.Instance.Deserialize(serialized_item_data);
    }

    public virtual void GetObjectData (System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) 
    {
        string serialized_item_data = ItemFactory.Instance.Serialize((ItemDataAbstract) this.data);

        info.AddValue("item_data", serialized_item_data, typeof(string));
    }

    public virtual int GetID() 
    {
        return this.data.GetID();
    }

    public virtual string GetName() 
    {
        return this.data.GetTitle();
    }

    public virtual float GetPrice() {

        return this.data.GetPrice();
    }
		
}
