/*
 * Maps each KeyAction to the label shown in the binding table, and builds the dictionary once on
 * the first lookup. An action missing from the dictionary gets null, so its row label becomes
 * null. For example, Back is labelled "Reverse".
 */
using UnityEngine;
using System.Collections.Generic;

public static class KeyActionMap {
	private static Dictionary<KeyAction, string> map;

	public static string GetFriendlyString ( KeyAction action ) {
		if (null == map) {
			map = Def ();
		}

		string actionString;
		if (! map.TryGetValue (action, out actionString)) {
			return null;
		}

		return actionString;
	}

	private static Dictionary<KeyAction, string> Def () {
		Dictionary<KeyAction, string> dict = new Dictionary<KeyAction, string> ();
		dict.Add (KeyAction.None, "None");
		dict.Add (KeyAction.Forward, "Forward");
		dict.Add (KeyAction.Back, "Reverse");
		dict.Add (KeyAction.Left, "Left");
		dict.Add (KeyAction.Right, "Right");
		dict.Add (KeyAction.Fire, "Shoot primary weapon");
		dict.Add (KeyAction.Special, "Fire Bombs");
		dict.Add (KeyAction.Start, "Start/Pause");
		dict.Add (KeyAction.Change, "Change bombs");

		return dict;
	}
}
