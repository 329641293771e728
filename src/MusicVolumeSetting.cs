/*
 * Slider that shows the stored music volume; moving it changes nothing until SaveSetting stores
 * the value.
 */
using UnityEngine;
using UnityEngine.UI;


public class MusicVolumeSetting : SliderComponentAbstract {

	#region implemented abstract members of SliderComponentAbstract

	public override float GetSettingValue () {
		return AudioOptionController.GetMusicVolumn();
	}

	public override void OnSliderChange (float val) {
	}

	#endregion

	public override void SaveSetting () {
		AudioOptionController.SetMusicVolumn (slider.value);
	}
}
