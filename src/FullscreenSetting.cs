/*
 * Offers windowed and fullscreen modes as a two-option chooser, with key 0 for windowed and 1 for
 * fullscreen, preselected from the stored fullscreen flag. Saving treats any nonzero key as
 * fullscreen, and reset and save use the grid that Render stored.
 */
using UnityEngine;

public class FullScreenSetting : VideoComponentAbstract {
	SettingChooserGrid chooserGrid;

	public override void SaveSetting () {
		BaseOption val = chooserGrid.Val ();
		VideoOptionController.SetFullscreen (val.key != 0, true);
	}

	public override void ResetSetting () {
		chooserGrid.SetCurrent ( VideoOptionController.GetFullscreen () ? 1 : 0 );
		chooserGrid.Render ();
	}

	public override void Render() {
		GameObject prefab = CreatePrefab ();
		prefab.name = "Fullscreen chooser";
		chooserGrid = prefab.GetComponentInChildren<SettingChooserGrid> ();
		if (null == chooserGrid) {
			Debug.LogError ("Expected prefab is missing the SettingChooserGrid component");
			return;
		}

		chooserGrid.AddOption (0, "Windowed mode");
		chooserGrid.AddOption (1, "Fullscreen");

		chooserGrid.SetCurrent ( VideoOptionController.GetFullscreen() ? 1 : 0 );
	}
}
