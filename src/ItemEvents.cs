/*
 * Gives an object five mouse events that carry the affected stackable item. Code subscribes
 * through the On methods and raises an event with the matching Trigger method, which calls every
 * listener added so far.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Assertions;

/// <summary>
/// A concrete serializable subclass lets Unity show the event fields in the inspector and wire them
/// there.
/// </summary>
[System.Serializable]
public class ItemEvent : UnityEvent<StackableItemInterface> {}

public class ItemEvents : MonoBehaviour {

	public ItemEvent mouseEnter = new ItemEvent();
	public ItemEvent mouseExit = new ItemEvent();
	public ItemEvent mouseDown = new ItemEvent();
	public ItemEvent mouseUp = new ItemEvent();
	public ItemEvent mouseClick =  new ItemEvent();

	/// <summary>
	/// Each call adds another listener; this class never removes them, so repeated calls stack
	/// duplicates.
	/// </summary>
	public void OnMouseEnter (UnityAction<StackableItemInterface> fn) {
		mouseEnter.AddListener(fn);
	}
	public void TriggerMouseEnter(StackableItemInterface item) {
		mouseEnter.Invoke(item);
	}
	public void OnMouseExit (UnityAction<StackableItemInterface> fn) {
		mouseExit.AddListener(fn);
	}
	public void TriggerMouseExit(StackableItemInterface item) {
		mouseExit.Invoke(item);
	}

	public void OnMouseUp (UnityAction<StackableItemInterface> fn) {
		mouseUp.AddListener(fn);
	}
	public void TriggerMouseUp(StackableItemInterface item) {
		mouseUp.Invoke(item);
	}

	public void OnMouseDown (UnityAction<StackableItemInterface> fn) {
		mouseDown.AddListener(fn);
	}
	public void TriggerMouseDown(StackableItemInterface item) {
		mouseDown.Invoke(item);
	}

	public void OnMouseClick (UnityAction<StackableItemInterface> fn) {
		mouseClick.AddListener(fn);
	}
	public void TriggerMouseClick(StackableItemInterface item) {
		mouseClick.Invoke(item);
	}
}
