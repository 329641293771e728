using UnityEngine;

using System.Collections.Generic;

using System.Xml;
using System.IO;

using System.Linq;

/*
 * Writers are all just a function that 
 * 1. Takes serializable data as input
 * 2. Serialize that data to the appropriate format
 * 3. Write it to file
 * 
 */
public class InputBindingWriter {

	string xmlFile;

	public InputBindingWriter () {
		xmlFile = FileHelper.ConcatPersistentPath ("/config-key-binding.xml", "/");
	}

	public void Write( Dictionary<KeyAction, KeyBinding> bindingMap ) {
		List<KeyBinding> bindings = bindingMap.Values.ToList ();
		Compile (bindings);
	}

	public void Compile (List<KeyBinding> keyBindings) {

		using (XmlWriter writer = XmlWriter.Create (xmlFile)) {
			// Write the initial XML element
			writer.WriteStartDocument ();
			writer.WriteStartElement ("configuration");
			writer.WriteAttributeString ("type", "key-bindings");

			// Write list of key bindings
			writer.WriteStartElement ("key-bindings");
			for (int i = 0; i < keyBindings.Count; i++) {
				writer.WriteStartElement ("key-binding");
				WriteKeyBindings ( keyBindings [i], writer );
				writer.WriteEndElement ();
			}
			writer.WriteEndElement ();
			writer.WriteEndElement ();
			writer.WriteEndDocument ();
		}

		UnityEngine.Debug.Log ("[WRITER] Writing xml file complete " + xmlFile);
	}

	private void WriteKeyBindings ( KeyBinding binding, XmlWriter writer ) {
		// Write to XML file here
		writer.WriteElementString ("action", binding.action.ToString());

		writer.WriteStartElement ("bindings");
		writer.WriteAttributeString ("size", binding.bindings.Length.ToString ());
		for (int i = 0; i < binding.bindings.Length; i++) {
			writer.WriteStartElement ("binding");
			writer.WriteAttributeString ("index", i.ToString ());
			WriteBinding ( binding.bindings [i], writer );
			writer.WriteEndElement ();
		}
		writer.WriteEndElement ();
	}

	private void WriteBinding (BindingType binding, XmlWriter writer) {
		writer.WriteElementString ("control", binding.controlType.ToString ());
		writer.WriteElementString ("keycode", binding.key.ToString ());
	}
}
