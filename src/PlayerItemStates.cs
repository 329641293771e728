using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using UnityEngine;

[Serializable]
public class PlayerItemStates
{
	[NonSerialized]
	private Dictionary<ItemDataInterface, PlayerItemState> stateLookup;
	
	private List<PlayerItemState> states;

	public PlayerItemStates()
	{
		if(null == states)
		{
			states = new List<PlayerItemState>();
		}
		if(null == stateLookup)
		{
			stateLookup = new Dictionary<ItemDataInterface, PlayerItemState>();
		}
	}
	
	[OnDeserialized]
	internal void OnDeserializedCallback(StreamingContext context)
	{
		SyncDictionary();
	}

	/// <summary>
	/// Unlock an item for this player
	/// </summary>
	/// <param name="data">Item data to unlock</param>
	public void UnlockItem(ItemDataInterface data)
	{
		SetItemState(data, false);
	}

	/// <summary>
	/// Lock an item for this player (cancel unlock)
	/// </summary>
	/// <param name="data">Item data to lock</param>
	public void LockItem(ItemDataInterface data)
	{
		SetItemState(data, true);
	}

	/// <summary>
	/// Set an item lock/unlocked state
	/// </summary>
	/// <param name="data">Data to change state</param>
	/// <param name="isLocked">True to lock the item</param>
	public void SetItemState(ItemDataInterface data, bool isLocked)
	{
		PlayerItemState state = GetState(data, true);
		state.isLock = isLocked;
	}

	/// <summary>
	/// If an item is not locked
	/// </summary>
	/// <param name="data">Item to get state from</param>
	/// <returns>True mean item unlocked</returns>
	public bool IsUnlock(ItemDataInterface data)
	{
		return !IsLocked(data);
	}

	/// <summary>
	/// If an item is locked (when not found it's locked)
	/// </summary>
	/// <param name="data">Item to get state from</param>
	/// <returns>True mean item is locked</returns>
	public bool IsLocked(ItemDataInterface data)
	{
		PlayerItemState state = GetState(data);
		if(null == state)
		{
			return true;
		}
		return state.isLock;
	}
	
	/// <summary>
	/// Get the item state object
	/// </summary>
	/// <param name="data">Item to get state from</param>
	/// <param name="createIfNotExists">True to create a new state if not exists</param>
	/// <returns>The state object of the item</returns>
	public PlayerItemState GetState(ItemDataInterface data, bool createIfNotExists = false)
	{
		PlayerItemState state;
		if(!stateLookup.TryGetValue(data, out state))
		{
			if(!createIfNotExists)
			{
				return null;
			}
			state = new PlayerItemState(data);
			states.Add(state);
			stateLookup.Add(data, state);
		}
		return state;
	}

	/// <summary>
	/// synchronize the states list and the state lookup dictionary
	/// </summary>
	private void SyncDictionary()
	{
		if(null == states)
		{
			states = new List<PlayerItemState>();
		}
		
		if(null == stateLookup)
		{
			stateLookup = new Dictionary<ItemDataInterface, PlayerItemState>();
		}
		
		stateLookup.Clear();
		for(int i=0; i < states.Count; i++)
		{
			PlayerItemState state = states[i];
			stateLookup.Add(state.item, state);
		}
		Debug.Log("[UNLOCK ITEM] Dictionary has finished syncing");
	}
}
