/*
 * Describes a character asset: a name, a bio and avatar sprites, each tied to one CharacterState
 * and found by linear search.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Character : ScriptableObject
{
	public string characterName;
	public string bio;


	public List<CharacterAvatar> avatars;


	/// <summary>
	/// Returns the first avatar whose state matches, so later entries with the same state are
	/// ignored; returns null when none matches.
	/// </summary>
	public CharacterAvatar FindAvatar(CharacterState state) {
		for (int i=0; i<avatars.Count; ++i) {
			CharacterAvatar av = avatars [i];
			if (av.state == state)
				return av;
		}

		return null;
	}

	public bool HasAvatar(CharacterState state) {
		for (int i=0; i<avatars.Count; ++i) {
			if (avatars[i].state==state)
			{
				return true;
			}
		}

		return false;
	}
}

[System.Serializable]
public class CharacterAvatar {
	public CharacterState state;
	public Sprite avatar;
}
