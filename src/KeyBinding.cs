/*
 * Groups one action with its bindings, one per control type, and answers lookups by scanning the
 * array for the first entry of the requested type. GetBindingtype and GetKeyCode throw
 * MissingReferenceException when no entry has that type, while SetKeyCode then does nothing.
 * GetKey, GetKeyUp and GetKeyDown return true when any bound key on any control type is held,
 * released or pressed this frame.
 */
using UnityEngine;

// Info: Where these bindings are group together into a unit
public class KeyBinding {

	public KeyAction action;
	public BindingType[] bindings;

	public BindingType GetBindingtype ( ControlType control )
	{
		for (int i = 0; i < bindings.Length; i++) {
			if (bindings [i].controlType == control) {
				return bindings [i];
			}
		}
		throw new MissingReferenceException("Missing BindingType with control type " + control.ToString ());
	}

	public KeyCode GetKeyCode(ControlType control) {
		BindingType binding = GetBindingtype (control);
		return binding.key;
	}

	public void SetKeyCode(ControlType control, KeyCode key)
	{
		for (int i = 0; i < bindings.Length; i++) {
			if (bindings [i].controlType == control) {
				bindings [i].key = key;
				return;
			}
		}
	}


	public bool GetKey() {
		for (int i = 0; i < bindings.Length; i++) {
			if (Input.GetKey (bindings [i].key)) {
				return true;
			}
		}
		return false;
	}

	public bool GetKeyUp() {
		for (int i = 0; i < bindings.Length; i++) {
			if (Input.GetKeyUp (bindings [i].key)) {
				return true;
			}
		}
		return false;
	}

	public bool GetKeyDown() {
		for (int i = 0; i < bindings.Length; i++) {
			if (Input.GetKeyDown (bindings [i].key)) {
				return true;
			}
		}
		return false;
	}
}
