/*
 * Fades an overlay in or out through its CanvasGroup alpha. Raycast blocking is switched at once,
 * so clicks are caught or released before the fade finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class OverlayController : MonoBehaviour {
	public float fadeDuration = 0.3f;
	private Image image;
	private CanvasGroup group;
	private IEnumerator fadeCoroutine;
	
	void Awake () {
		image = GetComponent<Image>();
		group = GetComponent<CanvasGroup>();
		group.alpha = 0;
		group.blocksRaycasts = false;
	}

	public void Hide()
	{
		if(fadeCoroutine != null)
		{
			StopCoroutine(fadeCoroutine);
		}
		group.blocksRaycasts = false;
		fadeCoroutine = FadeTo(0);
		// On an inactive object the fade is prepared but not started, so the alpha stays where it
		// was.
		if(gameObject.activeInHierarchy)
		{
			StartCoroutine(fadeCoroutine);
		}
	}

	public void Show()
	{
		if(fadeCoroutine != null)
		{
			StopCoroutine(fadeCoroutine);
		}
		group.blocksRaycasts = true;
		fadeCoroutine = FadeTo(1f);
		if(gameObject.activeInHierarchy)
		{
			StartCoroutine(fadeCoroutine);
		}
	}
	
	IEnumerator FadeTo(float endAlpha)
	{
		CanvasGroup group = this.group;
		float start = Time.time;
		// Fading from the current alpha lets Show and Hide interrupt each other without a jump.
		float startAlpha = group.alpha;
		float t = 0;
		while(t < 1)
		{
			t += Time.deltaTime / fadeDuration;
			float alpha = Mathf.Clamp(t, 0, 1);
			group.alpha = Mathf.Lerp(startAlpha, endAlpha, alpha);
			yield return 0;
		}
		yield return true;
	}
}
