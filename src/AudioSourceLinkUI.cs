/*
 * Plays interface sounds on the inherited AudioSource. Each elementState value is an index into
 * clips, and pointer enter and exit play the OVER and OUT clips.
 */
using UnityEngine;
using System;
using UnityEngine.EventSystems;

public class AudioSourceLinkUI : AudioSourceLink, IPointerEnterHandler, IPointerExitHandler {
	
	public enum elementState {
		OPEN=0,
		CLOSE=1,
		OVER=2,
		OUT=3,
		FOCUS=4,
		DOWN=5,
		UP=6,
		UNFOCUS=7
	}
	
	public AudioClip[] clips;

	public void playAudio(string _action){
		elementState action=(elementState)Enum.Parse(typeof(elementState),_action);
		
		playAudio(action);
	}

	public void playAudio(elementState action){
		// clips must be longer than the state's value (OUT needs at least four entries) or this
		// index throws; a null slot plays nothing.
		if (clips[(int)action]!=null) {
			source.clip=clips[(int)action];
			source.Play();
		}
	}
	

	
	/// IPointerExitHandler
	public void OnPointerExit(PointerEventData eventData)
	{
	    playAudio (elementState.OUT);
	}
	
	/// IPointerEnterHandler
	public void OnPointerEnter(PointerEventData eventData)
	{
	    playAudio (elementState.OVER);
	}
}
