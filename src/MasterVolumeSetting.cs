/*
 * Slider for the master volume: moving it sets the AudioListener volume at once, from 0 to 1, and
 * SaveSetting stores the slider value.
 */
using UnityEngine;
using UnityEngine.UI;

public class MasterVolumeSetting : SliderComponentAbstract {

		#region implemented abstract members of SliderComponentAbstract

		public override float GetSettingValue ()
		{
			return AudioOptionController.GetMasterVolume ();
		}

		public override void OnSliderChange (float val)
		{
			AudioListener.volume = val;
		}

		#endregion

		public override void SaveSetting ()
		{
			AudioOptionController.SetMasterVolume (slider.value, true);
		}
}
