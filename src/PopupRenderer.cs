/*
 * Fades this object's CanvasGroup alpha, starting fully transparent. Show and Hide stop any
 * running fade, start a new one from the current alpha, and invoke the completion callback when it
 * ends. A fade that is interrupted never invokes its callback.
 */
using System.Collections;
using UnityEngine;

public class PopupRenderer : MonoBehaviour {
	public float fadeDuration = 0.3f;

	private CanvasGroup group;
	/// <summary>
	/// The running fade, kept so it can be stopped before a new one begins.
	/// </summary>
	private IEnumerator fadeCoroutine;
	
	void Awake(){
		group = GetComponent<CanvasGroup> ();
		group.alpha = 0f;
	}

	public void Show() {
		Show (delegate {});
	}

	public void Show( System.Action complete ){
		if (fadeCoroutine != null) {
			StopCoroutine (fadeCoroutine);
		}

		fadeCoroutine = FadeTo (1f, complete);
		StartCoroutine (fadeCoroutine);
	}

	public void Hide(){
		Hide (delegate {});
	}

	public void Hide( System.Action complete ) {
		if (fadeCoroutine != null) {
			StopCoroutine (fadeCoroutine);
		}

		fadeCoroutine = FadeTo (0f, complete);
		StartCoroutine (fadeCoroutine);
	}

	private IEnumerator FadeTo( float endAlpha, System.Action complete)
	{
		 
		CanvasGroup group = this.group;

		float start = Time.time;
		float startAlpha = group.alpha;

		float t = 0;

		while (t < 1){
			// t grows by each frame's share of fadeDuration; 0.3 seconds at about 60 frames per
			// second takes roughly 18 frames. A duration of 0 makes t infinite on the first frame,
			// and the clamp turns that into an instant jump.
			t += Time.deltaTime / fadeDuration;
			// Clamping makes the last step land exactly on endAlpha.
			float easedT = Mathf.Clamp(t, 0, 1);

			group.alpha = Mathf.Lerp (startAlpha, endAlpha, easedT);

			yield return 0;
		}

		complete.Invoke ();

		yield return true;
	}
}
