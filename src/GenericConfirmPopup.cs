/*
 * A modal confirm/cancel popup. Open replaces the listeners on both buttons with the caller's
 * callbacks, shows an optional full-canvas overlay, fades in through PopupRenderer and moves focus
 * to confirm, remembering the previous selection. Hide fades out, deactivates the popup only after
 * the fade ends, and restores that selection. The header and icon are hidden by UpdateElements
 * while hideHeader and hideIcon are set; SetTitle and SetIcon clear those flags.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class GenericConfirmPopup : MonoBehaviour {
	protected GameObject lastSelect;

	public GameObject header;
	public GameObject body;
	public GameObject footer;
	public GameObject icon;

	public Text headerText;
	public Text content;

	public Button cancelButton;
	public Button confirmButton;

	public GameObject overlayPrefab;

	private PopupRenderer popupRenderer;
	private GameObject overlay;

	public bool hideHeader = true;
	public bool hideIcon = true;
	
	/// <summary>
	/// Deactivates itself straight away so the popup starts hidden; the overlay is created
	/// afterwards under the parent canvas.
	/// </summary>
	void Awake(){
		popupRenderer = GetComponentInChildren<PopupRenderer> ();
		UpdateElements ();

		gameObject.SetActive (false);

		if (overlayPrefab != null) {
			overlay = CreateOverlay (overlayPrefab);
		}
	}

	/// <summary>
	/// A null onCancel falls back to the overload that makes cancel just call Hide.
	/// </summary>
	public void Open( string message, UnityAction onConfirm, UnityAction onCancel = null ) {
		SetContent (message);

		if (onCancel == null) {
			Open (onConfirm);
		} else {
			Open (onConfirm, onCancel);
		}
	}

	public void Open( UnityAction onConfirm ) {
		Open (onConfirm, Hide);
	}

	public void Open( UnityAction onConfirm, UnityAction onCancel ) {
		Button.ButtonClickedEvent cancelEvents = cancelButton.onClick;
		Button.ButtonClickedEvent confirmEvents = confirmButton.onClick;

		// Clears listeners added by code, so callbacks from an earlier Open do not fire again.
		cancelEvents.RemoveAllListeners ();
		confirmEvents.RemoveAllListeners ();

		confirmEvents.AddListener (onConfirm);
		cancelEvents.AddListener (onCancel);

		UpdateElements ();

		gameObject.SetActive (true);

		if (overlay != null) {
			ShowOverlay ();
		}

		transform.SetAsLastSibling ();

		popupRenderer.Show ();
		// The selection is read before focus moves to confirm, so Hide can return to it.
		lastSelect = EventSystem.current.currentSelectedGameObject;
		EventSystem.current.SetSelectedGameObject (confirmButton.gameObject);
	}

	public void Hide(){
		// Deactivation and hiding the overlay wait for the fade to finish so the fade stays
		// visible. Focus is restored at once.
		popupRenderer.Hide (delegate {
			gameObject.SetActive (false);

			if (overlay != null) {
				HideOverlay ();
			}
		});

		if (lastSelect != null) {
			EventSystem.current.SetSelectedGameObject( lastSelect );
		}
	}

	public void SetContent( string txt ){
		content.text = txt;
	}

	public void SetTitle( string txt ) {
		headerText.text = txt;
		hideHeader = false;
	}

	public void SetIcon( Sprite icon ) {
		Image img = this.icon.GetComponentInChildren<Image> ();
		img.sprite = icon;

		hideIcon = false;
	}

	public void UpdateElements() {
		if (hideHeader) {
			header.SetActive (false);
		}

		if (hideIcon) {
			icon.SetActive (false);
		}
	}

	public void HideTitle() {
		hideHeader = true;

		UpdateElements ();
	}

	public void HideIcon() {
		hideIcon = true;

		UpdateElements ();
	}

	public void Center() {
		RectTransform rect = GetComponent<RectTransform> ();

		rect.anchoredPosition = Vector2.zero;
	}

	private void HideOverlay() {
		OverlayController controller = overlay.GetComponent<OverlayController> ();
		controller.Hide ();
	}

	private void ShowOverlay() {
		OverlayController controller = overlay.GetComponent<OverlayController> ();
		overlay.transform.SetAsLastSibling ();
		controller.Show ();
	}

	private GameObject CreateOverlay(GameObject overlayPrefab) {

		GameObject obj = Instantiate (overlayPrefab, GetComponentInParent<Canvas>().transform, false) as GameObject;
		RectTransform objTransform = obj.GetComponent<RectTransform> ();

		// Anchors at (0,0) and (1,1) with zero offsets make the overlay fill the canvas.
		objTransform.anchorMin = new Vector2 (0, 0);
		objTransform.anchorMax = new Vector2 (1, 1);

		objTransform.offsetMin = new Vector2 (0, 0);
		objTransform.offsetMax = new Vector2 (0,0);

		return obj;
	}

}
