/*
 * Slider that shows the stored sound-effect volume; moving it has no live effect, and the value is
 * stored only when SaveSetting runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class EffectVolumeSetting : SliderComponentAbstract {

	#region implemented abstract members of SliderComponentAbstract

	public override float GetSettingValue () {
		return AudioOptionController.GetSFXVolumn ();
	}

	public override void OnSliderChange (float val) {
	}

	#endregion

	public override void SaveSetting () {
		AudioOptionController.SetSFXVolumn (slider.value);
	}
}
