/*
 * Plays an exit animation on a UI element. Awake takes the element's current layout as the start
 * state. run, which is launched only through forceStart, eases toward the public final values by
 * 0.1 per frame. When run ends, the element is deactivated, snapped back to its start state and
 * its InEffect is reset, so the next activation replays the entrance.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class OutEffect : MonoBehaviour {
	protected Vector3 StartScale;
	protected Vector3 StartPosition;
	protected Vector3 StartRotation;
	protected Color StartColor;
	
	public Vector3 finalScale;
	public Vector3 finalPosition;
	public Vector3 finalRotation;
	public Color finalColor;
	
	protected float startTime;
	public float duration;
	
	protected bool ready;
	protected bool started;
	
	protected RectTransform rect;
	protected float currentTime;
	
	protected Image image;
	protected Text text;
	
	void Awake () {
		rect = this.GetComponent<RectTransform>();
		image = this.GetComponent<Image>();
		
		started = false;
		
		StartPosition = rect.localPosition;
		StartScale = rect.localScale;
		StartRotation = rect.rotation.eulerAngles;
		if(image != null) {
			StartColor = image.color;
			// Only the Image start colour is forced opaque; a Text keeps its own alpha.
			StartColor.a = 1;
		} else {
			text = GetComponent<Text>();
			if(text != null) {
				StartColor = text.color;
			}
		}
	}

	public void forceStart() {
		if(!started) {
			// The object is activated first because a coroutine cannot be started on an inactive
			// object.
			this.gameObject.SetActive(true);
			startTime = Time.fixedUnscaledTime;
			started = true;
			StartCoroutine("run");
		}
	}

	public void ResetEffect() {
		started = false;
		currentTime = 0;
		rect.localPosition = StartPosition;
		rect.localScale = StartScale;
		rect.rotation = Quaternion.Euler(StartRotation);
		if(image != null) {
			image.color = StartColor;
		}
		if(text != null) {
			text.color = StartColor;
		}
	}
	
	public IEnumerator run() {
		while(currentTime < duration) {
			currentTime += 0.1f;
			rect.localPosition = Vector3.Lerp(StartPosition, finalPosition, Mathf.Min(currentTime / duration, 1));
			rect.localScale = Vector3.Lerp(StartScale, finalScale, Mathf.Min(currentTime / duration, 1));
			rect.localRotation = Quaternion.Euler(Vector3.Lerp(StartRotation, finalRotation, Mathf.Min(currentTime / duration, 1)));
			
			if(image != null) {
				image.color = Vector4.Lerp(StartColor, finalColor, Mathf.Min(currentTime / duration, 1));
			}
			if(text != null) {
				text.color = Vector4.Lerp(StartColor, finalColor, Mathf.Min(currentTime / duration, 1));
			}
			
			yield return null;
		}
		this.gameObject.SetActive(false);
		// This restores the start state so a later forceStart begins from the same layout, and
		// clears started so the effect can run again.
		ResetEffect();
		InEffect inCtrl = this.GetComponent<InEffect>();
		if(inCtrl != null) {
			inCtrl.ResetEffect();
		}
	}
}
