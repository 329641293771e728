/*
 * Button callbacks for tests: one opens the EditorStats dialog and switches its automatic mode on
 * or off, the other picks a random key from DialogManager.
 */
using UnityEngine;
using System.Linq;

public class DialogManagerTest : MonoBehaviour {

	void Start () {
	}

	/*
	 * used as a call back from a button press 
	 * shows a dialog to a user
	 */ 
	public void OpenRandomDialog (bool automatic) {
		string key = "EditorStats";
		if (string.IsNullOrEmpty(key)) return;
		DialogController c = DialogManager.OpenDialog<DialogController>(key);
		if (automatic) {
			c.EnableAutomatic(3f);
			Debug.Log("Automatic dialog enabled");
		} else {
			c.DiableAutomatic();
			Debug.Log("Automatic dialog disabled");
		}
	}

	/*
	 * get a random choice to display dynamically
	 */ 
	public string GetRandomDialog () {
		System.Collections.Generic.List<string> keys = DialogManager.instance.ListKeys();
		System.Random rnd = new System.Random();
		// Sorting by a fresh random number per key shuffles the list; the loop below returns its
		// first entry, or null when there are no keys.
		var randomized = keys.OrderBy(item => rnd.Next()).ToList();

		int count = 0;
		while (count < randomized.Count) {
			return randomized[count];
		}

		return null;
	}

}
