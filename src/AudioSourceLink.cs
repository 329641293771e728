/*
 * Scales an AudioSource's volume by the player's saved settings. At Start it takes the music or
 * effects level, multiplies it by the master level from PlayerPrefs, and applies that to the
 * source's starting volume. For example, music 0.5 and master 0.8 turn a volume of 1 into 0.4. A
 * missing key reads as 0 and mutes the source.
 */
using UnityEngine;

public class AudioSourceLink : MonoBehaviour {
	protected AudioSource source;
	
	protected float initVolume, realVolume;
	public enum audioTarget
	{
		Music,
		Effects
	};
	public audioTarget AudioType;
	protected float listenValue=1f, listenValLast=1f;
	
	///--- Use this for initialization
	void Start () {
		getListenVal();
		source = GetComponent<AudioSource>();
		
		initVolume = source.volume;
		realVolume = listenValue * initVolume;
		source.volume = realVolume;
		listenValLast=listenValue;
	}

	protected void getListenVal()
	{
		switch (AudioType)
		{
		case audioTarget.Music:
			listenValue = PlayerPrefs.GetFloat(AudioOptionController.Prefix("music")) * PlayerPrefs.GetFloat(AudioOptionController.Prefix("master"));
			break;
		case audioTarget.Effects:
			listenValue = PlayerPrefs.GetFloat(AudioOptionController.Prefix("sfx")) * PlayerPrefs.GetFloat(AudioOptionController.Prefix("master"));
			break;
		default:
			break;
		}
	}
}
