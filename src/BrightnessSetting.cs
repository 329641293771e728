/*
 * Shows a 0 to 1 slider that turns the scene's ambient light into a grey of that level as it
 * moves, starting from the stored brightness. SaveSetting stores the slider value and ResetSetting
 * reloads the stored one, and both need the slider that Render found.
 */
using UnityEngine;
using UnityEngine.UI;

public class BrightnessSetting : VideoComponentAbstract {

	Slider slider; 
	public void OnSliderChange (float a) {
		float floatVal = slider.value;
		// For example, a slider value of 0.5 gives an ambient colour of (0.5, 0.5, 0.5, 1).
		RenderSettings.ambientLight = new Color (floatVal, floatVal, floatVal, 1.0f);
	}

	public override void Render () {
		GameObject prefab = CreatePrefab ();
		prefab.name = "Brightness slider";
		slider = prefab.GetComponentInChildren<Slider> ();
		if ( null == slider ) {
			Debug.LogError ("Missing slider component ", gameObject);
			return;
		}
		slider.minValue = 0;
		slider.maxValue = 1f;
		slider.value = VideoOptionController.GetBrightness ();

		slider.onValueChanged.AddListener (OnSliderChange);
	}

	public override void ResetSetting () {
		// Assigning the value fires OnSliderChange when it differs, so the ambient light also goes
		// back to the stored brightness.
		slider.value = VideoOptionController.GetBrightness ();
	}

	public override void SaveSetting () {
		VideoOptionController.SetBrightness ( slider.value, true );
	}
}
