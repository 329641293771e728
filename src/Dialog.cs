/*
 * Holds one line of dialog: the speaking character, the text, and the state used to pick that
 * character's avatar sprite.
 */
using UnityEngine;

[System.Serializable]
public class Dialog {
	public CharacterState characterState;
	public string text;
	public Character character;

	public override string ToString() {
		// Uses the asset's object name, not characterName.
		return string.Format ("[{0}] {1}", character.name, text);
	}

	public Sprite GetAvatar() {
		CharacterAvatar cav = GetCharacterAvatar ();
		if (cav == null)
			return null;

		return cav.avatar;
	}

	public CharacterAvatar GetCharacterAvatar() {
		return character.FindAvatar (characterState);
	}

	public string GetText() {
		return text;
	}

	public Character GetCharacter() {
		return character;
	}
}
