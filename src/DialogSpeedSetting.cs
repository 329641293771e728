/*
 * Lists the configured dialog speed presets in a chooser grid and selects the preset nearest the
 * stored dialog speed. Each option key is the preset's list index, so SaveSetting turns the chosen
 * key straight back into a speed. Render runs on Start.
 */
using UnityEngine;
using System.Collections.Generic;

public class DialogSpeedSetting : OptionComponentAbstract {
	[System.Serializable]
	public struct SpeedData {
		public string title;
		public float speed; 
	}

	public List<SpeedData> settings;

	private void Start () {
		Render ();
	}

	public override void Render () {
		GameObject prefab = CreatePrefab ();
		prefab.name = "Resolution chooser";
		SettingChooserGrid settingGrid = prefab.GetComponentInChildren<SettingChooserGrid> ();
		if (null == settingGrid) {
			Debug.LogError ("Expected prefab is missing the SettingChooserGrid component");
			return;
		}

		for (int i = 0; i < settings.Count; i++) {
			settingGrid.AddOption(i, settings[i].title);
		}

		int index = GetClosestIndex ();
		if (index != -1) {
			settingGrid.SetCurrent (index);
		}
	}

	public int GetClosestIndex () {
		return GetClosestIndex (GameplayOptionController.GetDialogSpeed());
	}

	/// <summary>
	/// The first preset's absolute speed is the starting reference, and only a strictly smaller
	/// distance moves the index, so the result is -1 when no preset beats it. For presets 0.5, 1
	/// and 2 with speed 1.2, the reference distance is 0.7; index 1 has distance 0.2 and wins, and
	/// index 2 has distance 0.8 and does not. Needs at least one preset, since settings[0] is read
	/// first.
	/// </summary>
	public int GetClosestIndex (float speed) {
		int index = -1;
		float closestSpeed = Mathf.Abs(settings[0].speed);
		for (int i = 0; i < settings.Count; i++) {
			float optionSpeed = settings[i].speed;
			if (Mathf.Abs(speed - optionSpeed) < Mathf.Abs(speed - closestSpeed) )
			{
				index = i;
				closestSpeed = optionSpeed;
			}
		}

		return index;
	}

	public override void ResetSetting () {
		SettingChooserGrid settingGrid = GetComponentInChildren<SettingChooserGrid> ();
		int index = GetClosestIndex ();
		// When no preset is selected, reset falls back to the first option.
		if (index == -1) {
			index = 0;
		}
		settingGrid.SetCurrent (index);
		settingGrid.Render ();
	}

	public override void SaveSetting () {
		SettingChooserGrid settingGrid = GetComponentInChildren<SettingChooserGrid> ();
		int key = settingGrid.Val ().key;
		GameplayOptionController.SetDialogSpeed(settings [key].speed);
	}
}
