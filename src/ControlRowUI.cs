using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ControlRowUI : MonoBehaviour {
	public KeyBinding binding;
	private Dictionary<ControlType, Transform> cellLookup = new Dictionary<ControlType, Transform> ();

	private void OnDestroy () {
		cellLookup.Clear ();
	}

	public void SetKeyBinding (KeyBinding binding)
	{
		this.binding = binding;
	}

	public KeyBinding GetKeyBinding () {
		return binding;
	}

	/*
	 * We assume that the prefab is built with INCLUDE CHILDREN so the unique
	 * action text is the immediate child of the transform at index 0;
	 * While all the rest should be the cell with value of its binding 
	 * correspondent to its index in the list of bindings
	 */
	public void Refresh () {
		Render ();
	}

	public void Render () {
		Transform firstChild =  transform.GetChild (0);
		firstChild.GetComponentInChildren<Text> ().text = KeyActionMap.GetFriendlyString (binding.action);

		cellLookup.Clear ();

		for (int i = 1; i <= binding.bindings.Length; i++) {
			Transform cell = transform.GetChild (i);
			if (null == cell) {
				Debug.LogError ("[CONTROL_UI] Cannot find cell with index " + (i-1));
				continue;
			}
			 
			BindingType b = binding.bindings [i-1];
			string keycode = string.Empty;
			if (KeyCode.None != b.key) {
				keycode = b.key.ToString ();
			}
			cell.GetComponentInChildren<Text> ().text = keycode;
			cellLookup.Add (b.controlType, cell);
		}
	}

	public Transform GetCellByType (ControlType type) {
		Transform cell;
		if (!cellLookup.TryGetValue (type, out cell)) {
			return null;
		}
		return cell;
	}

	public void OnClick (ControlType type, UnityEngine.Events.UnityAction callback) {
		Transform cellByType = GetCellByType ( type );
		if (null == cellByType) {
			Debug.LogError ("[INPUT ROW] Cannot assign on click event.");
			return;
		}
		cellByType.GetComponentInChildren<Button> ().onClick.AddListener (callback);
	}
}
