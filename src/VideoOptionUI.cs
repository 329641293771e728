using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class VideoOptionUI : MonoBehaviour 
{
	/// <summary>
	/// The setting choose prefab required to make the settings
	/// </summary>
	public GameObject settingChooserPrefab;

	/// <summary>
	/// the form holding the quality level property
	/// </summary>
	public GameObject qualityFormGroup;

	/// <summary>
	/// canvas component for the screen resolution
	/// </summary>
	private Canvas canvas;
	
	/// <summary>
	/// List of option components
	/// </summary>
	private VideoComponentAbstract[] formComponents;

	private void Awake()
	{
		formComponents = GetComponentsInChildren<VideoComponentAbstract>();
	}

	private void Start()
	{
		Render();
	}

	/// <summary>
	/// On user attempting to save the setting
	/// </summary>
	public void OnSaveClick()
	{
		// Make sure the video components are loaded
		if(null == formComponents)
		{
			return;
		}
		// Update the video options on apply
		for(int i=0; i < formComponents.Length; i++)
		{
			formComponents[i].SaveSetting();
		}
		VideoOptionController.Save();
	}

	/// <summary>
	/// On user attempting to cancel and reset the setting
	/// </summary>
	public void OnResetClick()
	{
		// Make sure the video components are loaded
		if(null == formComponents)
		{
			return;
		}
		VideoOptionController.Load();
		for(int i=0; i < formComponents.Length; i++)
		{
			formComponents[i].ResetSetting();
		}
	}

	/// <summary>
	/// Render the video option widgets
	/// </summary>
	private void Render()
	{
	
	}
}
