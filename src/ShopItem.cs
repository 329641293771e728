/*
 * Holds the item data behind one shop entry and shows its title in the first child Text, and its
 * icon in the first child RawImage when the item has one.
 */
using UnityEngine;

public class ShopItem : MonoBehaviour {

	public ItemDataInterface data;

	public void SetData(ItemDataInterface item_data)
	{
		data = item_data;

		// initiate the name/title and icon
		this.gameObject.GetComponentsInChildren<UnityEngine.UI.Text>()[0].text = item_data.GetTitle();
		if(item_data.HasIcon())
			this.gameObject.GetComponentsInChildren<UnityEngine.UI.RawImage>()[0].texture = item_data.GetIcon().texture;
	}

	public ItemDataInterface GetData()
	{
		return data;
	}

	void Start () 
	{
		
	}
}
