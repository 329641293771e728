/*
 * Offers the screen resolutions as a chooser. Awake builds the list, and Render fills the chooser
 * using each list index as the option key. SaveSetting and ResetSetting map between that key and
 * the resolution stored by VideoOptionController.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ResolutionFormSetting : VideoComponentAbstract
{
	private List<Resolution> resolutionList;

	public ResolutionFormSetting()
	{
	}

	private void Awake()
	{
		resolutionList = new List<Resolution>();
		Resolution[] resolutionArray = Screen.resolutions;
		int lastResolutionScore = 0;

		foreach (Resolution currentResolution in resolutionArray)
		{
			int currentResolutionScore = currentResolution.width * currentResolution.height;
			// Only consecutive entries are compared, and only by pixel area: 1920x1080 at 60 Hz
			// followed by 1920x1080 at 144 Hz keeps just the first.
			if(currentResolutionScore != lastResolutionScore)
			{
				lastResolutionScore = currentResolutionScore;
				resolutionList.Add(currentResolution);
			}
		}

		Debug.Log(resolutionList);
	}

	public override void SaveSetting()
	{
		SettingChooserGrid group = GetComponentInChildren<SettingChooserGrid>();
		int selectedResol = group.Val().key;
		// The chooser key is the list index assigned in Render, so it selects the matching
		// resolution.
		Resolution res = resolutionList[selectedResol];
		VideoOptionController.SetResolution(res);
	}

	public override void ResetSetting()
	{
		Resolution res = VideoOptionController.GetResolution();
		int index = resolutionList.FindIndex(delegate(Resolution original)
		{
			return res.width == original.width && res.height == original.height;
		});

		// If the stored size is not in the list, the chooser stays on its current choice.
		if(index == -1)
		{
			Debug.LogError("Cannot find resolution", this);
			return;
		}

		SettingChooserGrid group = GetComponentInChildren<SettingChooserGrid>();
		group.SetCurrent(index);
		group.Render();
	}

	public override void Render()
	{
		GameObject r = this.CreatePrefab();
		r.name = "Resolution chooser";
		
		SettingChooserGrid group = r.GetComponentInChildren<SettingChooserGrid>();
		if(null == group)
		{
			Debug.LogError("Expected prefab is missing the SettingChooserGrid component");
			return;
		}
		
		Resolution current = VideoOptionController.GetResolution();
		
		for(int i = 0; i < resolutionList.Count; i++)
		{
			Resolution res = resolutionList[i];
			group.AddOption(i, string.Format("{0} x {1}", res.width, res.height));
			// Only width and height decide the match; refresh rate is ignored.
			if(current.width == res.width && current.height == res.height)
			{
				group.SetCurrent(i);
			}
		}
	}
}
