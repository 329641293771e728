/*
 * Dispatches save-file events by name. Each name gets its own SLEEvent, created when its first
 * listener is added. FireEvent invokes that event's listeners with the given save file. Removing,
 * clearing or firing a name that was never registered does nothing.
 */
using UnityEngine;
using System;
using UnityEngine.Events;
using System.Collections.Generic;

[Serializable]
public class SLEEvent: UnityEvent<SaveFileAbstract> {}


public abstract class SaveLoadEventAbstract : MonoBehaviour {
	public Dictionary<string , SLEEvent> events = new Dictionary<string , SLEEvent>();
	
	public void AddEventListener(string e, UnityAction<SaveFileAbstract> fn) {
		SLEEvent _event = null;
		if (events.TryGetValue (e, out _event)) {
			_event.AddListener (fn);
			return;
		}
		
		_event = new SLEEvent ();
		_event.AddListener (fn);
		// Later listeners for this name join the same event through the branch above.
		events.Add (e, _event);
	}
	
	public void RemoveEventListener(string e, UnityAction<SaveFileAbstract> fn) {
		SLEEvent _event = null;
		if (!events.TryGetValue (e, out _event))
			return;
		
		_event.RemoveListener (fn);
	}
	
	public void ClearListener(string e) {
		SLEEvent _event = null;
		if (!events.TryGetValue (e, out _event))
			return;
		
		_event.RemoveAllListeners ();
	}
	
	public void FireEvent(string e, SaveFileAbstract item) {
		FireEvent (e, item, 1);
	}
	
	public void FireEvent(string e, SaveFileAbstract item, int quantity) {
		SLEEvent _event = null;
		if (!events.TryGetValue (e, out _event))
			return;
		
		_event.Invoke (item);
	}
}
