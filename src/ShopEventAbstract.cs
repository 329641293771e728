/*
 * Dispatches shop item events by name, each name mapping to a ShopItemEvent created when its first
 * listener is added. FireEvent passes the item and a quantity to that event's listeners. Names
 * that were never registered are ignored by remove, clear and fire.
 */
using UnityEngine;
using UnityEngine.Events;
using System;
using System.Collections.Generic;

/// <summary>
/// Declared as a concrete subclass so that the two-argument UnityEvent can be serialized.
/// </summary>
[Serializable]
public class ShopItemEvent: UnityEvent<ItemAbstract, int> {}


public abstract class ShopEventAbstract : MonoBehaviour {
	protected Dictionary<string , ShopItemEvent> events = new Dictionary<string , ShopItemEvent>();

	public void AddEventListener(string e, UnityAction<ItemAbstract, int> fn) {
		ShopItemEvent _event = null;
		if (events.TryGetValue (e, out _event)) {
			_event.AddListener (fn);
			return;
		}

		_event = new ShopItemEvent ();
		_event.AddListener (fn);
		events.Add (e, _event);
	}

	public void RemoveEventListener(string e, UnityAction<ItemAbstract, int> fn) {
		ShopItemEvent _event = null;
		if (!events.TryGetValue (e, out _event))
			return;

		_event.RemoveListener (fn);
	}

	public void ClearListener(string e) {
		ShopItemEvent _event = null;
		if (!events.TryGetValue (e, out _event))
			return;
		
		_event.RemoveAllListeners ();
	}

	public void FireEvent(string e, ItemAbstract item) {
		// Omitting the quantity fires with 1.
		FireEvent (e, item, 1);
	}

	public void FireEvent(string e, ItemAbstract item, int quantity) {
		ShopItemEvent _event = null;
		if (!events.TryGetValue (e, out _event))
			return;

		_event.Invoke (item, quantity);
	}
}
