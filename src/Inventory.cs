/*
 * Keeps a list of item slots that grows on demand when can_resize is set. Adding places a new
 * stack in the first empty slot, or, when merging, onto the first slot whose item data compares
 * equal. Removal and lookup find that same first matching slot. Serialization writes only
 * default_size and the slot list, and deserialization rebuilds empty slots when no list was
 * stored.
 */
using UnityEngine;
using System.Runtime.Serialization;
using System;
using System.Collections.Generic;

[Serializable]
public class Inventory : ISerializable {
	public bool can_resize = true;
	public List<ItemSlot> slots;
	int default_size;

	public Inventory() {
		default_size = 20;
		EstablishSlots ();
	}

	public Inventory(int default_size) {
		this.default_size = default_size;
		EstablishSlots ();
	}

	/// <summary>
	/// Entries are read by name, so any missing entry keeps its default. can_resize is not stored,
	/// so a loaded inventory gets its initial true.
	/// </summary>
	public Inventory(SerializationInfo info, StreamingContext context) {
		Debug.Log ("Inventory deserialization");
		default_size = 20;
		List<ItemSlot> slots = null;
		SerializationInfoEnumerator iterator = info.GetEnumerator ();
		while (iterator.MoveNext ()) {
			SerializationEntry entry = iterator.Current;
			switch(entry.Name) {
			case "default_size":
				default_size = (int)entry.Value;
				break;
			case "slots":
				slots = (List<ItemSlot>)entry.Value;
				break; 
			
			}
		}

		if (slots == null) {
			Debug.Log ("NO SLOTS");
			// Runs after the loop, so it uses the loaded default_size if one was stored.
			EstablishSlots ();
		} else {
			this.slots = slots;
		}


	}

	#region ISerializable implementation
	public void GetObjectData (SerializationInfo info, StreamingContext context)
	{
		info.AddValue ("default_size", default_size, typeof(int));
		info.AddValue ("slots", slots, typeof(List<ItemSlot>));
	}
	#endregion

	public List<StackableItemInterface> GetItemStacks ()
	{
		List<StackableItemInterface> items = new List<StackableItemInterface> ();
		for (int i=0; i<slots.Count; ++i) {
			ItemSlot slot = slots[i];
			if (slot.IsEmpty()) continue;


			StackableItemInterface stack = slot.GetStack();
			if (stack == null) continue;


			items.Add (stack);
		}

		return items;
	}

	public override string ToString ()
	{
		return Serialize ();
	}

	public string Serialize() {
		//use .net serialize as we don't need to preserve right now
		return string.Empty;
	}

	/// <summary>
	/// Without merging, always takes an empty or newly appended slot, so the same item can occupy
	/// several slots.
	/// </summary>
	public ItemSlot Add(ItemAbstract item, int q=1, bool find_existing=false) {
		if (find_existing) {
			return AddMerge(item, q);
		}

		ItemSlot slot = NextAvailableSlot ();
			if (slot == null) {
				Debug.Log ("[I] No available slots " + item.GetName ()); 
				return null;
			} 
			
			Debug.Log ("[I] Adding item to inventory " + item.GetName ());
			slot.Set (ItemSlot.Create (item, q));
			
			return slot;
	}

	public ItemSlot AddMerge(ItemAbstract item, int q=1) {
		ItemSlot slot = LocateSlot (item.GetData<ItemDataInterface> ());
		if (slot == null) {
			// Falls back to a plain Add. find_existing is false there, so this cannot recurse back
			// into AddMerge.
			return this.Add(item, q);
		}

		slot.Merge (ItemSlot.Create (item, q));
		return slot;
	}

	public StackableItemInterface Drop(ItemDataInterface item) {
		ItemSlot slot = LocateSlot (item);
		if (slot == null)
			return null;

		StackableItemInterface stack = slot.GetStack ();
		if (stack == null)
			return null;

		// Zeroes the stack before clearing the slot, and that emptied stack is what the caller
		// gets back.
		stack.SetQuantity (0);
		slot.Clear ();

		return stack;
	}

	public StackableItemInterface Remove(ItemDataInterface item, int q) {
		return Remove (item, q, true);
	}

	public StackableItemInterface Remove(ItemDataInterface item, int q, bool dropIfEmpty) {
		ItemSlot slot = LocateSlot (item);
		if (slot == null)
			return null;

		return slot.Remove (q,dropIfEmpty);
	}

	public bool HasEmptySlot() {
		// A resizable inventory always reports room, because NextAvailableSlot can append a slot.
		if (can_resize)
			return true;

		foreach (ItemSlot slot in slots) {
			if (slot.IsEmpty())
				return true;
		}

		return false;
	}

	public ItemSlot LocateSlot(ItemDataInterface data) {
		foreach (ItemSlot slot in slots) {
			if (slot.IsEmpty())
				continue;

			ItemDataInterface item = slot.GetItemData();
			// Only occupied slots reach here. The first match wins, so an item spread over several
			// slots is found in its earliest slot.
			if (item.CompareItem(data)) {
				return slot;
			}
		}

		return null;
	}

	public StackableItemInterface LocateStack(ItemDataInterface item) {
		ItemSlot slot = LocateSlot (item);
		if (slot == null)
			return null;

		return slot.GetStack ();
	}

	public ItemSlot NextAvailableSlot() {
		foreach (ItemSlot slot in slots) {
			if (slot.IsEmpty())
				return slot;
		}
		
		if (!can_resize)
			return null;

		return CreateSlot();
	}

	private ItemSlot CreateSlot() {
		ItemSlot slot = new ItemSlot ();

		this.slots.Add (slot);

		return slot;
	}

	private void EstablishSlots() {
		// Capacity and count both equal default_size; with the default of 20, twenty empty slots
		// are created.
		this.slots = new List<ItemSlot>(this.default_size);
		for (int i=0; i<this.default_size; ++i) {
			this.slots.Add(new ItemSlot());
		}
	}
}
