/*
 * Lists the engine's quality levels by name in a chooser, using each level index as its key, and
 * selects the stored level. SaveSetting and ResetSetting look the chooser up again with
 * GetComponentInChildren, so they rely on Render having created it under this object. Saving
 * passes the chosen key straight through as the quality level.
 */
using UnityEngine;

public class QualityFormSetting : VideoComponentAbstract {

	public override void SaveSetting () {
		SettingChooserGrid chooserGrid = GetComponentInChildren<SettingChooserGrid> ();
		VideoOptionController.SetQuality (chooserGrid.Val().key, true);
	}

	public override void ResetSetting () {
		SettingChooserGrid chooserGrid = GetComponentInChildren<SettingChooserGrid> ();
		chooserGrid.SetCurrent (VideoOptionController.GetQualityLevel ());
		chooserGrid.Render ();
	}

	public override void Render() {
		GameObject prefab = CreatePrefab ();
		prefab.name = "Quality chooser";
		SettingChooserGrid chooserGrid = prefab.GetComponentInChildren<SettingChooserGrid> ();
		if (null == chooserGrid) {
			Debug.LogError ("Expected prefab is missing the SettingChooserGrid component");
			return;
		}

		string[] qualityNames = QualitySettings.names;
		for (int i = 0; i < qualityNames.Length; i++) {
			chooserGrid.AddOption(i, qualityNames[i]);
		}

		chooserGrid.SetCurrent (VideoOptionController.GetQualityLevel());
	}
}
