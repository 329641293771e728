using UnityEngine;
using UnityEngine.UI;

public class FileButton : MonoBehaviour {
	public Text label;
	public int index;
	public string labelContent = string.Empty;
	public FileDiag parentScript;

	// Use this for initialization
	void Start () {
		label = GetComponentInChildren<Text> ();
	}
	
	// Update is called once per frame
	void Update () {
		label.text = labelContent;
	}

	public void pressed() {
		parentScript.pressNotify (index);
		parentScript.gameObject.SetActive (false);
	}
}
