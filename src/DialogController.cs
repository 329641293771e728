/*
 * Drives a dialog box that takes each Dialog from a DialogRunner and shows its avatar, speaker
 * name and text, with next, confirm and close buttons to step through or end the conversation.
 * Text appears over time: RenderText starts a timed render through the runner and sets
 * isTextRendering, and TextRenderDone clears it. A Next or Confirm press while text is still
 * appearing goes back through UpdateDialog to show the whole text instead of advancing. In
 * automatic mode, each finished render schedules Automate, which waits automaticInterval and then
 * advances or confirms. Open and HandleClose show and hide an optional full-canvas overlay and
 * move controller focus between the dialog's buttons and whatever was selected before
 * (lastUISelect).
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class DialogController : MonoBehaviour {
	/// <summary>
	/// Selection captured by ControllerInterweave when the dialog took focus. While it is null,
	/// Update retries the capture every frame; HandleClose restores it and clears it.
	/// </summary>
	protected GameObject lastUISelect = null;

	/// <summary>
	/// Marked Serializable so this parameterless UnityEvent subclass can be wired in the Inspector.
	/// </summary>
	[Serializable]
	public class DialogEvent : UnityEvent { }

	public Button closeBtn;
	public Button confirmBtn;
	public Button nextBtn;

	public GameObject overlayPrefab;

	public DialogEvent onClose;
	public DialogEvent onConfirm;
	public DialogEvent onOpen;
	public DialogEvent onDialogTextComplete;

	public DialogRunner dialogRunner;

	public Image avatar;
	public Text characterName;
	public Text dialogText;

	/// <summary>
	/// When true, timed advancing replaces button presses. OnEnable resets it each time the object
	/// is enabled.
	/// </summary>
	public bool automatic = false;
	public float automaticInterval = 1f;

	private Transform canvas;

	private GameObject overlay;
	private bool isTextRendering = false;
	/// <summary>
	/// Pending Automate coroutine, kept so HandleAutomatic can stop it before scheduling another
	/// and only one timer is ever waiting.
	/// </summary>
	private IEnumerator automateCoroutine = null;

	private AudioSource dialogAudioSourceRef;

	void Awake () {
		// Needs a Canvas above this object; CreateOverlay parents the overlay to it.
		canvas = GetComponentInParent<Canvas> ().transform;

		if (overlayPrefab != null) {
			// The overlay is created once here; after that it is only shown or hidden.
			overlay = CreateOverlay (overlayPrefab);
		}

		dialogAudioSourceRef = GetComponent<AudioSource> ();
	}

	//reset the dialog to interact, must reset out potential condition of automatic
	void OnEnable(){
		automatic = false;
	}

	/// <summary>
	/// Wires only the buttons that are assigned. Avatar, name and text fields left empty in the
	/// Inspector are found among the children by name.
	/// </summary>
	void Start(){
		if (null != closeBtn) {
			closeBtn.onClick.AddListener (HandleClose);
		}

		if (null != confirmBtn) {
			confirmBtn.onClick.AddListener (HandleConfirm);
		}

		if (null != nextBtn) {
			nextBtn.onClick.AddListener (Next);
		}

		if (null == avatar) {
			avatar = UnityLookup.FindChildRecursive<Image> (transform, "character:avatar");
		}

		if (null == characterName) {
			characterName = UnityLookup.FindChildRecursive<Text> (transform, "character:name");
		}

		if (null == dialogText) {
			dialogText = UnityLookup.FindChildRecursive<Text> (transform, "dialog:text");
		}
	}


	public DialogSequence GetCurrentSequence(){
		return dialogRunner.currentSequence;
	}

	/// <summary>
	/// When restart is true and a runner already exists, the old runner is restarted and the
	/// rendering flag cleared before it is replaced. The new runner gets the dialog speed from
	/// GameplayOptionController and this object's AudioSource, if one exists.
	/// </summary>
	public void SetDialogRunner(DialogRunner runner, bool restart = false) {
		if (null != dialogRunner && restart) {
			isTextRendering = false;
			dialogRunner.Restart ();
		}

		dialogRunner = runner;
		dialogRunner.SetSpeedModifier(GameplayOptionController.GetDialogSpeed());

        if (null != dialogAudioSourceRef) {
			dialogRunner.SetAudioSource (dialogAudioSourceRef);
		}

	}
		
	/// <summary>
	/// Returns early, changing nothing, when there is no runner or the runner has no current
	/// dialog.
	/// </summary>
	public void UpdateDialog() {

		if (null == dialogRunner) {

			Debug.Log ("[DIALOG] No dialog runner");
			return;
		}

		Dialog dialog = dialogRunner.GetDialog ();

		if (null == dialog) {
			return;
		}

		if (null != avatar) {
			avatar.sprite = dialog.GetAvatar ();

			if (null == avatar.sprite) {
				Debug.LogError ("Cannot located sprite",this);
			}
		}

		if (null != characterName) {
			characterName.text = dialog.GetCharacter ().characterName;
		}

		// Either starts a timed render or, if one is already running, finishes it at once.
		if (null != dialogText) {
			RenderText ();
		}

		if (automatic) {
			nextBtn.gameObject.SetActive(false);
			confirmBtn.gameObject.SetActive(false);
		}

		// On the last dialog outside automatic mode, the next button gives way to confirm, which
		// ends the conversation through HandleConfirm.
		if (!dialogRunner.HasNextDialog() && !automatic) {
			Debug.Log ("!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!", this.gameObject);
			if (nextBtn != null) {
				nextBtn.gameObject.SetActive (false);
			}
			confirmBtn.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Needs dialogRunner to be set. The first press during rendering only completes the text.
	/// Otherwise it advances the runner; if NextDialog returns false, nothing on screen changes. If
	/// it advances, focus moves to the first active button of next, close and confirm.
	/// </summary>
	public void Next() {

		if (isTextRendering) {
			UpdateDialog ();
			return;
		}

		bool hasAnotherDialog = dialogRunner.NextDialog();
		
		if (! hasAnotherDialog ) { 
			return;
		}

		UpdateDialog();

		if( nextBtn.gameObject.activeInHierarchy ) {
			EventSystem.current.SetSelectedGameObject( nextBtn.gameObject );
		} else if( closeBtn != null && closeBtn.gameObject.activeInHierarchy ) {
			EventSystem.current.SetSelectedGameObject( closeBtn.gameObject );
		} else if( confirmBtn.gameObject.activeInHierarchy ){
			EventSystem.current.SetSelectedGameObject( confirmBtn.gameObject );
		}
	}
		
	/// <summary>
	/// Resets the buttons to next shown and confirm hidden, and shows the overlay unless automatic
	/// is on. It then moves the dialog in front of its siblings, raises onOpen, renders the current
	/// dialog and takes focus.
	/// </summary>
	public void Open() {
		gameObject.SetActive (true);

		nextBtn.gameObject.SetActive (true);
		confirmBtn.gameObject.SetActive(false);

		if (overlay != null && ! automatic) {
			ShowOverlay ();
		}

		transform.SetAsLastSibling ();

		onOpen.Invoke ();

		UpdateDialog ();

		ControllerInterweave ();
	}

	public void Close() {
		HandleClose ();
	}

	// Center on canvas
	public void Center() {
		// Centre anchors with a zero local position put the dialog at the middle of its parent.
		RectTransform rect = gameObject.GetComponent<RectTransform> ();
		rect.anchorMin = new Vector2 (0.5f, 0.5f);
		rect.anchorMax = new Vector2 (0.5f, 0.5f);
		transform.localPosition = new Vector3 (0, 0, 0);
	}


	// Center on canvas
	public void Floor() {
		RectTransform rect = gameObject.GetComponent<RectTransform> ();
		rect.anchorMin = new Vector2 (0.5f, 0.5f);
		rect.anchorMax = new Vector2 (0.5f, 0.5f);
		transform.localPosition = new Vector3 (0, 0, 0); 
	}


	/// <summary>
	/// Hides the overlay and both buttons, then sets the world position to half the parent's rect
	/// width and half this dialog's rect height. For example, a 1920-wide parent and a 300-high
	/// dialog give (960, 150).
	/// </summary>
	public void EnableAutomatic(float interval) {
		automaticInterval = interval;
		if (overlay != null) {
			overlay.SetActive(false);
		}

		nextBtn.gameObject.SetActive(false);
		confirmBtn.gameObject.SetActive(false);
			
		var myHt = transform.parent.GetComponent<RectTransform>().rect.height / 2;
		GetComponent<RectTransform>().position = new Vector3(transform.parent.GetComponent<RectTransform>().rect.width / 2, GetComponent<RectTransform>().rect.height / 2, 0); 
		automatic = true;
	}

	/// <summary>
	/// Moves the dialog to the centre of its parent and shows the overlay again. The buttons stay
	/// as they are until Open turns the next button back on.
	/// </summary>
	public void DiableAutomatic() {
		GetComponent<RectTransform>().position = new Vector3(transform.parent.GetComponent<RectTransform>().rect.width / 2, transform.parent.GetComponent<RectTransform>().rect.height / 2, 0); 
		if (overlay != null) {
			overlay.SetActive(true);
		}
		automatic = false;

	}

	/// <summary>
	/// Runs after every finished render. It cancels any waiting Automate and starts a new one only
	/// when no text is rendering.
	/// </summary>
	private void HandleAutomatic() {

		if (!automatic) {
			return;
		}

		if (automateCoroutine != null) {
			StopCoroutine (automateCoroutine);
		}

		if (isTextRendering) {
			return;
		}

		automateCoroutine = Automate ();

		StartCoroutine(automateCoroutine);
	}

	/// <summary>
	/// Keeps retrying focus capture, for example when nothing was selected at the moment Open ran.
	/// </summary>
	public void Update(){
		if( lastUISelect == null ) {
			ControllerInterweave ();
		}
	}

	/// <summary>
	/// Waits in scaled time and stops if the dialog was deactivated meanwhile. On the last dialog
	/// it confirms, which closes the dialog; otherwise it advances.
	/// </summary>
	private IEnumerator Automate() {

		yield return new WaitForSeconds(automaticInterval); // wait a certain number of seconds

		if( !this.gameObject.activeInHierarchy ) {
			yield break;
		}

		if (! dialogRunner.HasNextDialog()) {

			HandleConfirm ();

		} else {
			Next();
		}

	}

	/// <summary>
	/// Passed to the runner as the completion callback. RenderText also calls it directly when it
	/// skips to the full text.
	/// </summary>
	private void TextRenderDone() {
		isTextRendering = false;

		if (onDialogTextComplete != null) {
			onDialogTextComplete.Invoke();
		}

		HandleAutomatic ();
	}

	private void RenderText() {

		if (isTextRendering) {
			Debug.Log ("[RENDER TEXT] isTextRendering is true");
			
			dialogRunner.RenderText (dialogText); // render entire text at once
			TextRenderDone();

			return;
		}

		Debug.Log ("[RENDER TEXT] isTextRendering is false");
		
		isTextRendering = true;
		// The flag is set before the call, so a completion callback fired during RenderTextTimer
		// still leaves it cleared.
		dialogRunner.RenderTextTimer (dialogText, TextRenderDone);
	}

	/// <summary>
	/// Raises onClose and hides the overlay. Focus goes back to lastUISelect or, failing that, to
	/// the EventSystem's first selected object. Deactivating comes last; the next enable resets
	/// automatic through OnEnable.
	/// </summary>
	private void HandleClose() {
		onClose.Invoke();

		if (overlay != null) {
			HideOverlay ();
		}

		if (lastUISelect != null) {
			EventSystem.current.SetSelectedGameObject (lastUISelect);

			lastUISelect = null;

		} else if( EventSystem.current.firstSelectedGameObject != null ) {
			EventSystem.current.SetSelectedGameObject( EventSystem.current.firstSelectedGameObject );
			lastUISelect = null;
		}

		gameObject.SetActive (false);
	}

	/// <summary>
	/// While text renders, a confirm press only completes the text; otherwise it raises onConfirm
	/// and closes.
	/// </summary>
	private void HandleConfirm() {
		if (isTextRendering) {
			UpdateDialog ();
			return;
		}

		onConfirm.Invoke();
		Close ();
	}

	/// <summary>
	/// Acts only when something is selected and nothing has been captured yet. It remembers that
	/// selection, then focuses the first active button of next, close and confirm.
	/// </summary>
	public  void ControllerInterweave(){

		if (
			EventSystem.current != null &&
			EventSystem.current.currentSelectedGameObject != null &&
			lastUISelect == null
		) {
			lastUISelect = EventSystem.current.currentSelectedGameObject;

			if (nextBtn != null && nextBtn.gameObject.activeInHierarchy) {
				EventSystem.current.SetSelectedGameObject (nextBtn.gameObject);
			} else if (closeBtn.gameObject.activeInHierarchy) {
				EventSystem.current.SetSelectedGameObject (closeBtn.gameObject);
			} else if (confirmBtn.gameObject.activeInHierarchy) {
				EventSystem.current.SetSelectedGameObject (confirmBtn.gameObject);
			}
		}

	}

	private void HideOverlay() {
		OverlayController controller = overlay.GetComponent<OverlayController> ();
		controller.Hide ();
	}

	/// <summary>
	/// Open calls this before moving the dialog to last sibling, so within a shared parent the
	/// dialog draws over the overlay.
	/// </summary>
	private void ShowOverlay() {
		OverlayController controller = overlay.GetComponent<OverlayController> ();
		overlay.transform.SetAsLastSibling ();
		controller.Show ();
	}

	private GameObject CreateOverlay(GameObject overlayPrefab) {

		GameObject obj = Instantiate (overlayPrefab, canvas.transform, false) as GameObject;
		RectTransform objTransform = obj.GetComponent<RectTransform> ();

		// Anchors at (0,0) and (1,1) with zero offsets stretch the overlay over the whole canvas.
		objTransform.anchorMin = new Vector2 (0, 0);
		objTransform.anchorMax = new Vector2 (1, 1);

		objTransform.offsetMin = new Vector2 (0, 0);
		objTransform.offsetMax = new Vector2 (0,0);

		return obj;
	}

}
