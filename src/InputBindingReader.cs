/*
 * Reads the key-binding XML file from the persistent path into a map from each action to its
 * binding, using a stack of parse states. For each node, Read takes the state on top of the stack
 * and uses it to pick a handler from parseMap. A handler pushes a state when it enters an element
 * and pops one when it leaves, or it pushes ERROR or COMPLETE to stop the loop. The handlers share
 * currentBinding and currentBindingType, which hold the entry being filled across nodes. Read
 * returns null when the file is absent or a parse error is found.
 */
using System.IO;
using System.Xml;
using System.Collections.Generic;
using UnityEngine;

public class InputBindingReader {

	private string xmlFile;

	/// <summary>
	/// Only NONE, INIT, KEYBINDINGS and BINDINGS have handlers; Read checks ERROR and COMPLETE
	/// itself before dispatching.
	/// </summary>
	private Dictionary<ParseState, System.Action<XmlReader>> parseMap;

	public enum ParseState {
		NONE, INIT, KEYBINDINGS, KEYBINDING, ACTION, BINDINGS, BINDING, CONTROL, KEYCODE, ERROR, COMPLETE
	}

	private Dictionary<KeyAction, KeyBinding> parsedBinding;
	private Stack<ParseState> stateStack;

	private KeyBinding currentBinding;
	private BindingType currentBindingType;


	public InputBindingReader () {
		xmlFile = FileHelper.ConcatPersistentPath ("/config-key-binding.xml", "/");

		parseMap = new Dictionary<ParseState, System.Action<XmlReader>> ();
		parseMap.Add (ParseState.NONE, ParseInit);
		parseMap.Add (ParseState.INIT, ParseKeyBindings);
		parseMap.Add (ParseState.KEYBINDINGS, ParseKeyBinding);
		parseMap.Add (ParseState.BINDINGS, ParseBinding);
	}
		
	public Dictionary<KeyAction, KeyBinding> Read ()
	{
		// init list of bindings
		parsedBinding = new Dictionary<KeyAction, KeyBinding> ();
		stateStack = new Stack<ParseState> ();

		// initialize state to NONE
		stateStack.Push (ParseState.NONE);

		if (!File.Exists (xmlFile)) {
			UnityEngine.Debug.Log ("[INPUT READER] Cannot parse config. File does not exists");
			return null;
		}

		using ( XmlReader reader = XmlReader.Create (xmlFile) ) {
			while ( reader.Read () ) {		// keep going until the end of the file
				ParseState state = stateStack.Peek();

				// ERROR is pushed while a handler processes one node, but it is seen only after
				// reader.Read has moved on, so the logged name belongs to the node after the bad
				// one.
				if ( state == ParseState.ERROR ) {
					UnityEngine.Debug.LogError ("[INPUT READER] Parse error on node <" + reader.Name + ">");
					return null;
				}

				if (state == ParseState.COMPLETE) {
					UnityEngine.Debug.Log ("[INPUT READER] READ COMPLETE");
					return parsedBinding;
				}

				System.Action<XmlReader> parseFn;
				if (! parseMap.TryGetValue (state, out parseFn)) {
					UnityEngine.Debug.LogError ("[INPUT READER] Invalid state " + state);
				}
				parseFn.Invoke (reader);
			}

		}
		UnityEngine.Debug.Log ("[INPUT READER] Parsing xml " + xmlFile + " complete");
		return parsedBinding;							// parsing complete
	}

	/// <summary>
	/// Nodes that are not start elements are ignored. A start element with another name pushes
	/// ERROR, and a matching one pushes the target state on top of the current one.
	/// </summary>
	private void CheckAndMove (XmlReader reader, string tag, ParseState state) {
		if (!reader.IsStartElement ()) {
			return;
		}

		if (reader.Name != tag) {
			stateStack.Push (ParseState.ERROR);
			return;
		}

		stateStack.Push (state);
	}

	private void ParseInit ( XmlReader reader ) {
		// IsStartElement first moves to the next content node, so the XML declaration, comments
		// and whitespace are skipped here.
		if (!reader.IsStartElement ()) {
			return;
		}

		// The root must be a configuration element with type key-bindings, which is what
		// InputBindingWriter writes.
		if (reader.Name != "configuration") {
			stateStack.Push (ParseState.ERROR);
			return;
		}

		if (reader ["type"] != "key-bindings") {
			stateStack.Push (ParseState.ERROR);
			UnityEngine.Debug.LogError ("[INPUT READER] Invalid configuration type in xml");
			return;
		}

		stateStack.Push (ParseState.INIT);
	}
		
	private void ParseKeyBindings ( XmlReader reader ) {
		if (reader.NodeType == XmlNodeType.EndElement && reader.Name == "key-bindings") {
			stateStack.Pop ();
			stateStack.Push (ParseState.COMPLETE);
			return;	
		}
			
		CheckAndMove (reader, "key-bindings", ParseState.KEYBINDINGS);
	}

	private void ParseKeyBinding (XmlReader reader) {
		if (!reader.IsStartElement ()) {
			if (reader.Name == "key-binding") {
				// A closing key-binding tag stores the finished entry; Dictionary.Add throws
				// ArgumentException when the same action appears twice.
				parsedBinding.Add (currentBinding.action, currentBinding);
			}

			if (reader.NodeType == XmlNodeType.EndElement && reader.Name == "key-bindings") {
				currentBinding = null;
				stateStack.Pop ();
				return;
			}
			return;
		}

		switch (reader.Name) {
		case "key-binding":
			currentBinding = new KeyBinding ();
			break;
		case "action":
			// this might not be the standard practice for this but since it's just string reading, shouldn't be a problem
			currentBinding.action = (KeyAction) System.Enum.Parse (typeof(KeyAction),   reader.ReadString().Trim());
			break;
		case "bindings":
			int size = -1;
			// A missing or unparsable size attribute stops parsing; for example, size="2"
			// allocates two slots that binding elements then fill by index.
			if (!int.TryParse (reader ["size"], out size) || size == -1) {
				UnityEngine.Debug.LogError ("[INPUT READER] Invalid size attribute");
				stateStack.Push (ParseState.ERROR);
				return;
			}
			currentBinding.bindings = new BindingType[size];
			// BINDINGS sits above KEYBINDINGS until the closing bindings tag pops it, so the
			// closing key-binding tag is handled back in ParseKeyBinding.
			stateStack.Push (ParseState.BINDINGS);
			break;
		}
	}

	private void ParseBinding (XmlReader reader) {
		if (!reader.IsStartElement ()) {
			if ( reader.NodeType == XmlNodeType.EndElement && reader.Name == "bindings" ) {
				currentBindingType = null;
				stateStack.Pop ();
			}
			return;
		}

		switch (reader.Name) {
		case "binding":
			int bindingIndex = -1;
			// The index picks the array slot, so an index at or beyond size throws
			// IndexOutOfRangeException, and any slot with no binding element stays null.
			if ( !int.TryParse (reader ["index"], out bindingIndex) || bindingIndex == -1 ) {
				UnityEngine.Debug.LogError ("[INPUT READER] Invalid index attribute");
				stateStack.Push (ParseState.ERROR);
				return;
			}
			currentBindingType = new BindingType ();
			currentBinding.bindings [bindingIndex] = currentBindingType;
			break;
		case "control":
			// control and keycode fill the BindingType most recently created by a binding element.
			currentBindingType.controlType = (ControlType) System.Enum.Parse ( typeof( ControlType ), reader.ReadString().Trim () );
			break;
		case "keycode":
			currentBindingType.key = (KeyCode) System.Enum.Parse ( typeof( KeyCode ), reader.ReadString().Trim () );
			break;
		}
	}
}
