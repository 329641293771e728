/*
 * A confirm popup with a text field. Start focuses the field, or the confirm button if there is no
 * active field. After buttonDelay seconds, holding Fire arms buttonready. With a field present,
 * Cancel hides the popup and disarms it. Once armed, confirm is invoked when the field is
 * inactive, Return is pressed this frame or Fire is held.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PromptPopup : GenericConfirmPopup {
	public InputField input;

	protected bool buttonready;
	/// <summary>
	/// Seconds since this component started updating, compared against buttonDelay.
	/// </summary>
	protected float timer;

	public float buttonDelay = 1f;

	void Start() {
		
		if (null != input && input.IsActive()) {
			input.ActivateInputField ();
		} else {
			EventSystem.current.SetSelectedGameObject( confirmButton.gameObject );
		}
	}

	void Update(){
		KeyBinding k = InputMap.GetKeyBinding( KeyAction.Fire );

		timer += Time.deltaTime;
		if (timer > buttonDelay) {
			if (k.GetKey ()) {
				buttonready = true;
			}
		}

		if (null == input) {
			return;
		}

		if (Input.GetButton("Cancel")) {
			buttonready = false;
			Hide ();
			EventSystem.current.SetSelectedGameObject (EventSystem.current.firstSelectedGameObject);
		}
	
		//press button for enter, or enter key to close popup
		if ((input!=null && input.IsActive () && !Input.GetKeyDown (KeyCode.Return) && !k.GetKey () || !buttonready)) {
		    return;
		}

		confirmButton.onClick.Invoke();
	}

	//get input value
	public string Val(){
		return input.text;
	}

	//clear input value for reset
	public void ClearText(){
		input.text = string.Empty;
	}
}
