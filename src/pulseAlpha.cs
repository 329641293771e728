/*
 * Fades the Image's alpha between 0 and 1, switching direction every interval seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class pulseAlpha : MonoBehaviour {

	// time accumulator
	private float timeAccum = 0.0f;
	private bool swing = true;
	public float interval = 1f;

	// Use this for initialization
	void Start () {}

	// Update is called once per frame
	void Update () {
		timeAccum = timeAccum + Time.deltaTime;
		if(swing == true) {
			// CrossFadeAlpha is called every frame toward the current target, and the direction
			// flips once timeAccum reaches interval.
			this.gameObject.GetComponent<Image>().CrossFadeAlpha(0f, interval, false);
			if(timeAccum >= interval) {
				swing = false;
				timeAccum = 0;
			}
		} else {
			this.gameObject.GetComponent<Image>().CrossFadeAlpha(1f, interval, false);
			if(timeAccum >= interval) {
				swing = true;
				timeAccum = 0;
			}
		}
	}
}
