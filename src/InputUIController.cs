/*
 * Builds the key-binding table, with one row per KeyAction except None, and rebinds a cell when it
 * is clicked and a key is pressed. A click sets isAssigning and starts a coroutine. Update polls
 * every KeyCode, records the first one held and clears the flag, which releases the coroutine. The
 * coroutine checks whether another action already uses that key on the same control type. It then
 * binds the key directly, or asks through a confirm popup before unbinding the other action.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using System;

public class InputUIController : MonoBehaviour {
	public GameObject table;
	public GameObject rowPrefab;

	List<ControlRowUI> controlRowReference = new List<ControlRowUI>();

	int[] keycodeValues;
	InputMap _inputMap = null;
	InputMap inputMap {
		get {
			if (null == _inputMap) {
				_inputMap = InputMap.instance;
			}
			return _inputMap;
		}
	}

	/// <summary>
	/// Shared by Update and WaitForKeyPress: true while a key is awaited.
	/// </summary>
	bool isAssigning = false;
	KeyCode lastPressedKey;

	void Awake () {
		keycodeValues = (int[])Enum.GetValues (typeof(KeyCode));
	}

	// Use this for initialization
	void Start () {
		Debug.Log ("Controller UI started");
		RenderTableRow ();
	}

	void Update () {
		if (!isAssigning) {
			return;
		}

		// checks if any key is currently pressed, stores it and clears the flag
		// that the key press coroutine is waiting on

		for (int i = 0; i < keycodeValues.Length; i++) {
			// The scan stops at the first held key in KeyCode order, so when several keys are
			// held, the one earliest in the enum is taken.
			if (Input.GetKey((KeyCode) keycodeValues[i])) {
				lastPressedKey = (KeyCode) keycodeValues[i];
				isAssigning = false;
				return;
			}
		}
	}

	void OnDestroy () {
		CleanUp ();
	}

	// Listener to ButtonClick event - OnClick event on the button
	public void OnSaveClick () {
		InputMap.Save ();
	}

	public void OnKeyButtonClick (KeyAction action, Transform btnParent, BindingType binding) {
		Debug.Log ("[INPUT CONTROLLER] Waiting to assign key");
		isAssigning = true;

		// wait for key press
		StartCoroutine ( WaitForKeyPress (action, btnParent, binding)); 
	}

	// since currently, OnKeyButtonClick passes along whatever binding that is already known, 
	// we need another method for adapter class (for UnityEvent)
	public void OnKeyButtonClick (ControlRowUI rowUI, ControlType type) {
		// The row holds the KeyBinding object returned by InputMap.GetKeyBinding, so the
		// BindingType found here lives in InputMap's map, and setting its key changes the map
		// directly. GetBindingtype throws when the row has no binding for this control type.
		KeyBinding binding = rowUI.GetKeyBinding ();
		BindingType actBinding = binding.GetBindingtype (type);
		Transform cellUI = rowUI.GetCellByType (type);
		OnKeyButtonClick ( binding.action, cellUI, actBinding );
	}
		
	IEnumerator WaitForKeyPress ( KeyAction action, Transform btnParent, BindingType binding ) {

		Text btnTxt = btnParent.GetComponentInChildren<Text> ();

		btnTxt.text = "Press key";

		// Yields once per frame until Update records a key and clears the flag.
		while (isAssigning) {
			yield return null;
		}

		// Only bindings of the same control type are compared, so a key used in the keyboard
		// column does not conflict with the gamepad column.
		KeyAction conflictAction = InputMap.FindKeyUse (lastPressedKey, binding.controlType);
		if (conflictAction != KeyAction.None) {
			Debug.LogError ("[INPUT CONTROLLER] CONFLICT FOR " + conflictAction + " detected");

			GenericPopupController.Instance.confirm.Open (
				string.Format("{0} is aleady bound to {1}. This will unbind {1}", lastPressedKey.ToString (), conflictAction.ToString()),
				() => {
					// confirm click
					// override and unbind the conflicting key
					InputMap.ClearBinding ( conflictAction, binding.controlType );
					// No text component is passed here, so the cell text is not set at this point;
					// UpdateTable below redraws every row, including the cell that was just
					// cleared.
					BindLastPressedKey (action, binding);
					UpdateTable ();

					GenericPopupController.Instance.confirm.Hide ();
				},
				() => {
					// cancel 
					GenericPopupController.Instance.confirm.Hide ();
					// Cancel leaves binding.key unchanged and shows its name again, which reads
					// "None" for an unbound cell.
					btnTxt.text = binding.key.ToString ();
				}
			);
		}
		else {
			BindLastPressedKey (action, binding, btnTxt);
		}
	}

	/// <summary>
	/// Without btnTxt, only the binding data changes.
	/// </summary>
	private void BindLastPressedKey (KeyAction action, BindingType binding, Text btnTxt = null) {
		if ( null != btnTxt ) {
			btnTxt.text = lastPressedKey.ToString ();
		}
		binding.key = lastPressedKey;
	}

	// refreshes table
	private void UpdateTable () {
		for (int i = 0; i < controlRowReference.Count; i++) {
			ControlRowUI row = controlRowReference [i];
			row.Refresh ();
		}
	}

	private void CleanUp () {
		controlRowReference.Clear ();
	}

	private void RenderTableRow () {
		CleanUp ();
		
		var bindingValues = EnumUtil.GetValues<KeyAction>();
		foreach (KeyAction action in bindingValues) {
			if (action == KeyAction.None) {
				continue;
			}

			GameObject row = Instantiate (rowPrefab, table.transform, false);
			Transform rowTransform = row.transform;
			
			// ControlRowUI.Render below overwrites this raw enum name with the label from
			// KeyActionMap.
			rowTransform.GetChild(0).GetComponentInChildren<Text> ().text = action.ToString ();
			KeyBinding binding = InputMap.GetKeyBinding (action);

			ControlRowUI rowUI = rowTransform.GetComponent<ControlRowUI> ();
			rowUI.SetKeyBinding (binding);
			rowUI.Render ();

			// rowUI is declared inside the loop, so each lambda keeps its own row and sends that
			// row with the column's control type.
			rowUI.OnClick (ControlType.Keyboard, () => {
				OnKeyButtonClick (rowUI, ControlType.Keyboard);
			});

			rowUI.OnClick (ControlType.Gamepad, () => {
				OnKeyButtonClick (rowUI, ControlType.Gamepad);
			});
			controlRowReference.Add (rowUI);
		}
	}

	/// <summary>
	/// Writes the cell text, left empty for KeyCode.None, and adds one more click listener on each
	/// call.
	/// </summary>
	private void UpdateBindingButton ( KeyAction action, Transform btnParent, BindingType binding ) {
		string key = string.Empty;

		if ( binding.key != KeyCode.None ) {
			key = binding.key.ToString ();
		}

		btnParent.GetComponentInChildren<Text>().text = key;
		btnParent.GetComponentInChildren<Button> ().onClick.AddListener ( () => 
			{
				OnKeyButtonClick ( action, btnParent, binding );
			}   
		);
	}
}
