/*
 * Turns a JSON dialog script into a DialogBuilder. The root object's title, state_map and sequence
 * become the starting sequence. Each key in a branches object becomes a state name; its value is
 * parsed the same way and may carry its own branches, handled recursively between BranchStart and
 * BranchEnd. Parse finally adds an END transition for the root. Characters are loaded from
 * Resources and cached by name for all later parses.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SimpleJSON;

public static class JsonDialogBuilder {

	static Dictionary<string, Character> characterCache = new Dictionary<string, Character> ();

	public static DialogBuilder Parse(TextAsset jsonText) {
		return Parse (jsonText.text);
	}

	public static DialogBuilder Parse(string jsonText) {
		JSONNode obj = JSON.Parse (jsonText);
		DialogSequence rootSequence = CreateDialogSequence (obj);

		DialogBuilder root = new DialogBuilder (rootSequence);

		if (obj ["branches"] != null) {
			// Expected shape:
			// {"sequence":[{"character":..,"text":..,"character_state":..}],"branches":{"stateName":{...}}}.
			ParseBranches(root, obj["branches"].AsObject);
		}

		root.Terminate ();
		return root;
	}

	static void ParseBranches(DialogBuilder builder, JSONClass branches) {
		foreach(KeyValuePair<string, JSONNode> kv in branches) {
			builder.Add (kv.Key, CreateDialogSequence (kv.Value));

			JSONNode val = kv.Value;
			if (val ["branches"] != null) {
				// Pushes the sequence just added so its branches attach to it; BranchEnd then
				// gives it an END transition and pops back.
				builder.BranchStart();
				ParseBranches (builder,val["branches"].AsObject);
				builder.BranchEnd();
			}
		}
	}

	public static DialogSequence CreateDialogSequence(JSONNode data) {
		string sequenceTitle = string.Empty;
		Dictionary<string, string> stateMap = new Dictionary<string, string> ();
		List<Dialog> dialogs = new List<Dialog> ();

		// Absent keys keep the defaults: an empty title, an empty map and an empty dialog list.
		if (null != data ["title"]) {
			sequenceTitle = data ["title"].Value;
		}

		if (null != data ["state_map"]) {
			stateMap = CreateStateMap (data["state_map"].AsObject);
		}

		if (null != data ["sequence"]) {
			dialogs = CreateSequenceList (data["sequence"].AsArray);
		}

		return new DialogSequence (sequenceTitle, stateMap, dialogs);
	}

	public static Dictionary<string, string> CreateStateMap(JSONClass stateMap) {
		Dictionary<string, string> map = new Dictionary<string, string> ();
		foreach (KeyValuePair<string,JSONNode> kv in stateMap.AsObject) {
			map.Add (kv.Key, kv.Value.Value);
		}

		return map;
	}

	public static List<Dialog> CreateSequenceList(JSONArray sequenceArray) {
		List<Dialog> list = new List<Dialog> ();
		for (int i=0; i<sequenceArray.Count; ++i) {
			Dialog d = CreateDialog(sequenceArray[i].AsObject);
			list.Add (d);
		}

		return list;
	}

	public static Dialog CreateDialog(JSONClass dialogData) {
		Dialog dialog = new Dialog ();
		if (dialogData ["character"] != null) {
			Character character = GetCharacter((string)dialogData["character"]);
			if (null != character) {
				dialog.character = character;
			}
		}
		
		if (dialogData ["text"] != null) {
			dialog.text = (string)dialogData["text"];
		}

		if (dialogData ["character_state"] != null) {
			try {
				CharacterState state =  (CharacterState)Enum.Parse(typeof(CharacterState),
				                                               (string)dialogData["character_state"]);
				dialog.characterState = state;
				
			} catch (Exception e) {
				Debug.LogError (e);
			}
			
		}

		return dialog;
	}

	private static Character GetCharacter(string name) {
		Character c;
		if (characterCache.TryGetValue (name, out c))
			return c;

		c = Resources.Load<Character> (
			string.Format ("Dialog/Character/{0}", name));

		// Only found assets are cached, so a missing character is looked up again on each use.
		if (null != c)
			characterCache.Add (name, c);


		return c;
	}

}
