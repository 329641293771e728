using UnityEngine;

using System;
using System.Collections.Generic;

public class InputMap : SingletonMonoBehavior <InputMap>{

	// NOTE: most of these methods will be agnostic to the keycode per platform.
	// The writer will instead write a general action, control type and a key type bind

	Dictionary<KeyAction, KeyBinding> bindingMap = new Dictionary<KeyAction, KeyBinding>();

	public List<BindingDefault> defaultBindings;

	private InputBindingWriter writer;
	private InputBindingReader reader;

	[Serializable]
	public struct BindingDefault {
		public KeyAction action;
		public List<BindingType> bindingType;
	}

	protected override void Awake () {
		// do base jobs
		base.Awake();

		// do specific jobs
		MapIndexBindings ();

		writer = new InputBindingWriter ();
		reader = new InputBindingReader ();

		// first call - load config from file
		Load ();
	}
		
	// mapping on mono behaviour - call when device is awake or mono is awake
	private void MapIndexBindings () {
		if (null == defaultBindings) {
			return;
		}
		for (int i = 0; i < defaultBindings.Count; i++) {
			BindingDefault bDefault = defaultBindings[i];

			KeyBinding kb = new KeyBinding ();
			kb.action = bDefault.action;
			kb.bindings = bDefault.bindingType.ToArray ();

			bindingMap.Add (bDefault.action, kb);
		}
	}

	public static KeyBinding GetKeyBinding (KeyAction action)
	{
		KeyBinding bindingKey;
		if (instance.bindingMap.TryGetValue (action, out bindingKey)) {
			return bindingKey;
		}
		return bindingKey;
	}

	public static void ClearBinding (KeyAction action, ControlType type)
	{
		SetBinding (action, type, KeyCode.None);
	}

	public static void SetBinding (KeyAction action, ControlType type, KeyCode newKey) {
		KeyBinding kb = GetKeyBinding (action);
		kb.SetKeyCode (type, newKey);
		Debug.Log ("[INPUT MAP] Setting " + action + "(" + type + ")" + " to " + newKey);
	}

	public static KeyAction FindKeyUse (KeyCode code, ControlType control) {
		if (code == KeyCode.None) {
			return KeyAction.None;
		}

		foreach ( KeyValuePair<KeyAction, KeyBinding> pair in instance.bindingMap ) {
			KeyBinding b = pair.Value;

			KeyCode boundKey = b.GetKeyCode (control);
			if (boundKey == code) {
				return pair.Key;
			}
		}
		return KeyAction.None;
	} 

	public static void Save () {
		instance.writer.Write (instance.bindingMap);
	}

	public static void Load () {
		// this thing should be read on start
		Dictionary<KeyAction, KeyBinding> bindingList = instance.reader.Read ();
		if (null != bindingList) {
			instance.bindingMap = bindingList;
		}
	}
}
