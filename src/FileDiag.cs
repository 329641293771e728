/*
 * Lists saved ship files from a folder under the project's Resources directory and lets the player
 * load one into the builder canvas. refresh() reads each file matching fileExt, keeps its raw text
 * and its JSON "name", and spawns a FileButton under contentArea tagged with its array index. When
 * a button is pressed, pressNotify(index) parses that stored text again and copies its fields into
 * CanvasUI.
 */
using UnityEngine;
using System.IO;
using SimpleJSON;

public class FileDiag : MonoBehaviour {
	public enum fileTypes {folder, ship, ship_locked};
	private string[] fileNames;
	private string[] fileContents;
	private fileTypes[] fileDefs;
	private FileInfo[] folderContents;
	private FileButton[] buttons;
	public GameObject buttonPrefab;
	private DirectoryInfo fileCtrl;
	public GameObject contentArea;
	public builderCanvas CanvasUI;

	public string basePath = string.Empty;
	public string currentPath = string.Empty;
	public string fileExt = "*.ship";

	// Use this for initialization
	void Start () {
		refresh ();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void refresh() {
		// The path is built by plain concatenation with no separator added between basePath and
		// currentPath, so any separator must already be part of those strings.
		fileCtrl = new DirectoryInfo (Application.dataPath + "/Resources/" + basePath + currentPath);
		Debug.Log ("opening: " + Application.dataPath + "/Resources/" + basePath + currentPath);
		folderContents = fileCtrl.GetFiles (fileExt);
		int 
			index = 0;
		fileNames = new string[folderContents.Length];
		fileContents = new string[folderContents.Length];
		buttons = new FileButton[folderContents.Length];
		GameObject buttonObject;
		FileInput tInput = new FileInput();
		foreach (FileInfo file in folderContents) {
			tInput.getFile(file.FullName);
			JSONNode jNode = JSON.Parse (tInput.FileContents);
			fileNames[index] = jNode["name"].Value;
			fileContents[index] = tInput.FileContents;
			Debug.Log(fileNames[index]);

			buttonObject = (GameObject)Instantiate (buttonPrefab);
			buttonObject.GetComponent<RectTransform> ().SetParent (contentArea.GetComponent<RectTransform>(), false);
			buttons[index] = buttonObject.GetComponent<FileButton> ();
			buttons[index].labelContent = fileNames[index];
			// The index links the button back to the matching entries of fileNames and
			// fileContents.
			buttons[index].index = index;
			buttons[index].parentScript = this;
			tInput.releaseFile();
			index++;
		}
	}

	/// <summary>
	/// Sets every saved layer string on the canvas before calling load, so load works with the
	/// chosen ship's data and its stored grid size.
	/// </summary>
	public void pressNotify(int index) {
		JSONNode node = JSON.Parse(fileContents[index]);
		Debug.Log (node["name"].Value);
		CanvasUI.shipInfo.shipName.text = string.Empty + node["name"].Value;
		CanvasUI.gridString = node["gridString"].Value;
		CanvasUI.systemString = node["systemString"].Value;
		CanvasUI.colorString = node["colorString"].Value;
		CanvasUI.mirrorString = node["mirrorString"].Value;
		CanvasUI.rotationString = node["rotationString"].Value;
		CanvasUI.weaponString = node ["weaponString"].Value;

		CanvasUI.load (node["gridSize"].AsInt);
	}
}
