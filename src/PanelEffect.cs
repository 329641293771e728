/*
 * Holds the duration, progress flags and cached components that InEffect animates.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelEffect : MonoBehaviour {

	public float duration;

	protected bool ready;
	protected bool started;
	
	protected RectTransform rect;
	protected float currentTime;

	protected Image image;
	protected Text text;
}
