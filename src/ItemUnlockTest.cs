/*
 * Each click of the attached button broadcasts an item.unlock event for a random item from the
 * SystemDictionary.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ItemUnlockTest : MonoBehaviour
{
	void Start()
	{
		Button button = GetComponent<Button>();
		SystemDictionary dict = (SystemDictionary)ItemFactory.Instance.FindDictionary<SystemDictionary>();
		button.onClick.AddListener(delegate
		{
			// The upper bound is excluded, so the index runs from 0 to Count-1, and the list must
			// not be empty.
			int rdn = UnityEngine.Random.Range(0, dict.items.Count);
			ItemDataInterface item = dict.items[rdn];
			
			ItemUnlockSubscription sub = new ItemUnlockSubscription(item);
			EventManager.Broadcast("item.unlock", sub);
		});
	}
}
