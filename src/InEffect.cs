/*
 * Plays an entrance animation on a UI element. Awake stores the element's laid-out position,
 * scale, rotation and alpha as the end state and snaps the element to the Start values. run then
 * eases it back to the end state by a fixed step each frame. Update starts run on its own in the
 * first frame, while forceStart, forceEnd and ResetEffect let other code start, finish or replay
 * it. ResetEffect can also hand control to an OutEffect on the same object, whose run later resets
 * this one.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class InEffect : PanelEffect {

	public Vector3 StartScale;
	public Vector3 StartPosition;
	public Vector3 StartRotation;
	public Color StartColor;

	protected Vector3 finalScale;
	protected Vector3 finalPosition;
	protected Vector3 finalRotation;
	protected Color finalColor;
	
	protected float startTime;
	
	void Awake () {
		rect = this.GetComponent<RectTransform>();
		image = this.GetComponent<Image>();
		
		finalPosition = rect.localPosition;
		finalScale = rect.localScale;
		finalRotation = rect.rotation.eulerAngles;
		rect.localPosition = StartPosition;
		rect.localScale = StartScale;
		rect.rotation = Quaternion.Euler(StartRotation);
		
		if(image != null) {
			// The final colour keeps StartColor's RGB and takes only the component's original
			// alpha, so the run fades the alpha while the tint stays StartColor.
			float END_ALPHA = image.color.a;
			image.color = StartColor;
			finalColor = image.color;
			finalColor.a = END_ALPHA;
		} else {
			// Text is looked up only when there is no Image, so an element that has both animates
			// just the Image.
			text = GetComponent<Text>();
			if(text != null) {
				float END_ALPHA = text.color.a;
				text.color = StartColor;
				finalColor = text.color;
				finalColor.a = END_ALPHA;
			}
		}
	}
	
	void Update () {
		if(!started) {
			startTime = Time.fixedUnscaledTime;
			started = true;
			StartCoroutine("run");
		}
	}

	public void forceStart() {
		this.gameObject.SetActive(true);
		if(!started && duration > 0) {
			startTime = Time.fixedUnscaledTime;
			started = true;
			StartCoroutine("run");
		}
	}

	public void forceEnd() {
		// Setting currentTime to duration makes a running run leave its loop at the next check
		// without taking another step.
		currentTime = duration;
		rect.localPosition = finalPosition;
		rect.localScale = finalScale;
		rect.localRotation = Quaternion.Euler(finalRotation);
		if(image != null) {
			image.color = finalColor;
		}
		if(text != null) {
			text.color = finalColor;
		}
	}

	public void ResetEffect(bool disable = false) {
		started = false;
		currentTime = 0;
		if(disable) {
			OutEffect outCtrl = this.GetComponent<OutEffect>();
			if(outCtrl != null) {
				outCtrl.forceStart();
			} else {
				rect.localPosition = StartPosition;
				rect.localScale = StartScale;
				rect.rotation = Quaternion.Euler(StartRotation);
				if(image != null) {
					image.color = StartColor;
				}
				if(text != null) {
					text.color = StartColor;
				}
				this.gameObject.SetActive(false);
			}
		}
	}

	public IEnumerator run() {
		while(currentTime < duration) {
			// Progress advances a fixed 0.1 per frame, not by real time: a duration of 1 takes 10
			// frames, and a duration of 0 skips the loop entirely.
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
	}
}
