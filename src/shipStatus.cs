/*
 * Draws a UI preview of a ship design as a grid of block images and sums the design's stats. The
 * layout comes from a live shipFrame through setTarget, or from comma-separated per-cell strings
 * given by setString or read from a JSON file. Update draws it once: from the ship when shipInput
 * is set and the ship is built, otherwise from the strings. Only the string path tallies cpu,
 * power, thrust and the other stats and writes shipNotice for an invalid design.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
public class shipStatus : MonoBehaviour {
	/// <summary>
	/// Spacing between neighbouring cells; the grid is also shifted back by half its width times
	/// this value so it centres on this object.
	/// </summary>
	public float scaler = 11; //Constant for UI Redraw
	private shipFrame target;
	public GameObject blockBlueprint;
	public bool realTimeUpdate;

	/// <summary>
	/// One entry per cell, gridSize * gridSize long, filled by either generate method.
	/// </summary>
	private shipStatusBlock[] blockPool;
	private bool generationReady;
	public bool validDesign= true;

	private blockLib blockStorage;

	public string shipFilePath;
	public InputField nameField;
	public float cpu;
	public float cpuMax;
	public float power;
	public float powerMax;
	public float thrust;
	public float manouvering;
	public float blockTotal;
	public float weight;
	public float capacitor;

	public bool isBomb;
	public bool isPlasma;
	public bool isRocket;
	public bool isLaser;
	public bool isOrb;
	public bool isFlak;
	public bool isShield;
	public bool isRadar;
	public bool loaded;

	public string shipNotice;

	//imported Shipframe
	string shipname;
	/// <summary>
	/// Each string holds one comma-separated entry per cell in the same order, so entry i of every
	/// string describes the same block.
	/// </summary>
	int gridSize;
	string gridString;
	string rotationString;
	string colorString;
	string systemString;
	string weaponString;
	string mirrorString;

	public void Start()
	{

	}
	/// <summary>
	/// Destroys all pooled blocks, zeroes totals and flags, then reloads from shipFilePath. The
	/// loop covers gridSize * gridSize entries, so blockPool must already have been built for the
	/// current gridSize.
	/// </summary>
	public void reset(){
		loaded = false;
		cpu=0;
		cpuMax=0;
		power=0;
		powerMax=0;
		thrust=0;
		manouvering=0;
		blockTotal=0;
		weight=0;
		capacitor=0;
		isBomb = false;
		isPlasma = false;
		isRocket = false;
		isLaser = false;
		isOrb = false;
		isFlak = false;
		isShield = false;
		isRadar = false;
		validDesign = true;
		shipInput = false;
		drawOnce = false;
		generationReady = false;
		for (int i = 0; i < gridSize * gridSize; i++) {
			Destroy (blockPool [i].gameObject);
		}
		blockPool = null;
		forceLoad ();
	}
	/// <summary>
	/// Loads only when a path is set and nothing is loaded yet. Clearing shipInput makes Update
	/// draw from the file strings instead of a ship.
	/// </summary>
	public void forceLoad(){
		if (shipFilePath != null && shipFilePath != string.Empty)
		{
			if (!loaded) {
				shipInput = false;
				loaded = true;
				// The BlockLib object supplies the sprites and stats that generateFromString and
				// the tally methods index by block id.
				blockStorage = GameObject.Find ("BlockLib").GetComponent<blockLib> ();
				setTarget (shipFilePath);
			}
		}
	}
	/// <summary>
	/// Leaves shipInput and drawOnce unchanged, so these strings are drawn only if shipInput is
	/// false and no string draw has run since the last reset or clear.
	/// </summary>
	public void setString(int _gridSize, string _gridString, string _rotationString, string _colorString, string _systemString, string _weaponString, string _mirrorString)
	{
		gridSize = _gridSize;
		gridString = _gridString;
		rotationString = _rotationString;
		colorString = _colorString;
		systemString = _systemString;
		weaponString = _weaponString;
		mirrorString = _mirrorString;
	}
	public void setTarget(shipFrame _target) {
		target = _target;
		generationReady = true;
		gridSize = target.gridSize;
		gridString = target.gridString;
		rotationString = target.rotationString;
		colorString = target.colorString;
		systemString = target.systemString;
		weaponString = target.weaponString;
		mirrorString = target.mirrorString;
		// Makes Update use generateFromShip, which waits until the ship's built flag is true.
		shipInput = true;
	}
	public void setTarget(String _target)
	{ 
		FileInput fileReader = new FileInput();
		fileReader.getFile (_target);
		// Does not change shipInput, so the string path draws the file when shipInput is false.
		configureFromFile (fileReader.FileContents);
	}

	bool shipInput;
	bool drawOnce;
	void Update ()
	{
		
		// The ship path is tried first. drawOnce keeps the string path from creating blocks and
		// adding stats again every frame.
		if (generationReady == true && target.built == true && shipInput == true)
		{
			generateFromShip ();
			generationReady = false;
		}
		else if (gridString != null)
		{
			if (shipInput == false && drawOnce == false)
			{
				generateFromString ();
				generationReady = false;
				drawOnce = true;

			}
		}
	}

	/// <summary>
	/// Cell i reads column i % gridSize and row i / gridSize of target.blocks and copies that
	/// block's scale, rotation, sprite and colour. Child 0 shows a system sprite and child 1 a
	/// weapon sprite; the weapon is checked only when a system exists. Nothing is tallied here.
	/// </summary>
	public void generateFromShip()
	{
		gridSize = target.gridSize;
		blockPool = new shipStatusBlock[gridSize * gridSize];
		for (int i = 0; i < (gridSize * gridSize); i++)
		{
			GameObject newBlock = Instantiate (blockBlueprint);
			newBlock.GetComponent<RectTransform> ().SetParent (this.gameObject.GetComponent<RectTransform> ());
			blockPool [i] = newBlock.GetComponent<shipStatusBlock> ();
			if (target.blocks [i % gridSize] [(int)Mathf.Floor (i / gridSize)] != null)
			{
				newBlock.SetActive (true);
				newBlock.GetComponent<RectTransform> ().localScale = target.blocks [i % gridSize] [(int)Mathf.Floor (i / gridSize)].transform.localScale;
				// With gridSize 10 and scaler 11, cell 23 is column 3, row 2: x offset 33 - 55 =
				// -22, y offset 22 - 55 = -33 from this object's position.
				newBlock.GetComponent<RectTransform> ().position = new Vector3 (GetComponent<RectTransform> ().position.x + ((i % gridSize) * scaler) - ((gridSize / 2) * scaler), GetComponent<RectTransform> ().position.y + (Mathf.Floor (i / gridSize) * scaler) - ((gridSize / 2) * scaler), GetComponent<RectTransform> ().position.z);
				newBlock.GetComponent<RectTransform> ().rotation = target.blocks [i % gridSize] [(int)Mathf.Floor (i / gridSize)].transform.rotation;
				newBlock.GetComponent<Image> ().sprite = target.blocks [i % gridSize] [(int)Mathf.Floor (i / gridSize)].GetComponent<SpriteRenderer> ().sprite;
				newBlock.GetComponent<Image> ().color = target.blocks [i % gridSize] [(int)Mathf.Floor (i / gridSize)].GetComponent<SpriteRenderer> ().material.color;
				system_block sysComponent;
				if ((sysComponent = target.blocks [i % gridSize] [(int)Mathf.Floor (i / gridSize)].transform.GetComponentInChildren<system_block> ()) != null)
				{
					newBlock.transform.GetChild (0).gameObject.SetActive (true);
					newBlock.transform.GetChild (0).GetComponent<Image> ().sprite = sysComponent.gameObject.GetComponent<SpriteRenderer> ().sprite;
					weapon_block weaponComponent;
					if ((weaponComponent = target.blocks [i % gridSize] [(int)Mathf.Floor (i / gridSize)].transform.GetComponentInChildren<weapon_block> ()) != null)
					{
						newBlock.transform.GetChild (1).gameObject.SetActive (true);
						newBlock.transform.GetChild (1).GetComponent<Image> ().sprite = weaponComponent.gameObject.GetComponent<SpriteRenderer> ().sprite;
					}
				}
			}
		}
	}
	/// <summary>
	/// For each non-empty grid entry it sets rotation, mirroring and colour and adds hull, system
	/// and weapon stats; a weapon entry is read only where a system entry exists. Stats add to the
	/// current totals, which only reset and clear set back to zero.
	/// </summary>
	public void generateFromString()
	{
		Debug.Log ("Ran2");
		string[] tempGrid = gridString.Split (',');
		string[] tempRot = rotationString.Split (',');
		string[] tempMirrors = mirrorString.Split (',');
		string[] tempCol = colorString.Split (',');
		string[] tempSys = systemString.Split (',');
		string[] tempWep = weaponString.Split (',');
		int rotation = 0;
		Vector3 mirror = new Vector3(1,1,1);
		blockPool = new shipStatusBlock[gridSize * gridSize];
		for (int i = 0; i < (gridSize * gridSize); i++)
		{
			GameObject newBlock = Instantiate (blockBlueprint);
			newBlock.GetComponent<RectTransform> ().SetParent (this.gameObject.GetComponent<RectTransform> ());
			blockPool [i] = newBlock.GetComponent<shipStatusBlock> ();
			if (tempGrid [i] != null && tempGrid[i] != string.Empty)
			{
				// Quarter turns: "5" % 4 is 1, giving -90 degrees. Negative entries give a
				// negative remainder and fall to the default, 0.
				switch (Int32.Parse (tempRot [i]) % 4)
				{
				case 0:
				default:
					rotation = 0;
					break;
				case 1:
					rotation = -90;
					break;
				case 2:
					rotation = -180;
					break;
				case 3:
					rotation = -270;
					break;
				}
				// Flips by negative scale: 1 on x, 2 on y, 3 on both; any other text leaves the
				// block unflipped.
				switch (tempMirrors [i])
				{
				case "0":
				default:
					mirror = new Vector3 (1, 1, 1);
					break;
				case "1":
					mirror = new Vector3 (-1, 1, 1);
					break;
				case "2":
					mirror = new Vector3 (1, -1, 1);
					break;
				case "3":
					mirror = new Vector3 (-1, -1, 1);
					break;
				}
				// Read as hex RRGGBB: "FF8000" gives 255, 128, 0, and each is divided by 256, so
				// full intensity becomes 255/256.
				int hex = Int32.Parse (tempCol [i], System.Globalization.NumberStyles.HexNumber);
				float hexRed = ((hex >> 16) & 0xFF);
				float hexGreen = ((hex >> 8) & 0xFF);
				float hexBlue = ((hex) & 0xFF);
				newBlock.SetActive (true);
				newBlock.GetComponent<RectTransform> ().localScale = mirror;
				// Unlike generateFromShip, i / gridSize sets x and i % gridSize sets y here.
				newBlock.GetComponent<RectTransform> ().position = new Vector3 (GetComponent<RectTransform> ().position.x + (Mathf.Floor (i / gridSize) * scaler) - ((gridSize / 2) * scaler), GetComponent<RectTransform> ().position.y + ((i % gridSize) * scaler) - ((gridSize / 2) * scaler), GetComponent<RectTransform> ().position.z);
				newBlock.GetComponent<RectTransform> ().rotation = Quaternion.Euler (new Vector3 (0, 0, rotation));
				newBlock.GetComponent<Image> ().sprite = blockStorage.HullBlocks[Int32.Parse(tempGrid[i])].GetComponent<SpriteRenderer>().sprite;
				newBlock.GetComponent<Image> ().color = new Color (hexRed/256, hexGreen/256, hexBlue/256);
				tallyHull (Int32.Parse(tempGrid [i]));
				if (tempSys [i] != string.Empty)
				{
					tallySystem (Int32.Parse(tempSys [i]));
					newBlock.transform.GetChild (0).gameObject.SetActive (true);
					newBlock.transform.GetChild (0).GetComponent<Image> ().sprite = blockStorage.SystemBlocks[Int32.Parse(tempSys[i])].GetComponent<SpriteRenderer>().sprite;
					// For system ids 5, 6 and 7 the system image takes the block's mirror and a
					// world rotation of zero, so it does not turn with the hull.
					if (tempSys [i] == "5" || tempSys [i] == "6" || tempSys [i] == "7") {
						
						newBlock.transform.GetChild (0).GetComponent<RectTransform> ().localScale = mirror;
						newBlock.transform.GetChild (0).GetComponent<RectTransform> ().rotation = Quaternion.Euler (new Vector3 (0, 0, 0));
					}
					if (tempWep [i] != string.Empty)
					{
						tallyWeapon (Int32.Parse(tempWep [i]));
						newBlock.transform.GetChild (1).gameObject.SetActive (true);
						newBlock.transform.GetChild (1).GetComponent<Image> ().sprite = blockStorage.WeaponBlocks[Int32.Parse(tempWep[i])].GetComponent<SpriteRenderer>().sprite;

						// The weapon image keeps the vertical flip but not the horizontal one, and
						// is set upright in world space.
						newBlock.transform.GetChild (1).GetComponent<RectTransform> ().localScale = new Vector3 (1, mirror.y, mirror.z);
						newBlock.transform.GetChild (1).GetComponent<RectTransform> ().rotation = Quaternion.Euler (new Vector3 (0, 0, 0));
					}
				}
			}
		}
		//Ship Statistics
		if (thrust <= 0 || cpu > cpuMax || power > powerMax || blockTotal <= 0) {
			// Only this code turns validDesign false; reset and clear set it back to true.
			validDesign = false;
			shipNotice = string.Empty;
			// Each failed check appends its own line, starting with a newline.
			if (thrust <= 0) {
				shipNotice += "\nNo Engines Attached to Ship";
			}
			if (cpu > cpuMax) {
				shipNotice += "\nInsufficient Computer Strength";
			}
			if (power > powerMax) {
				shipNotice += "\nInsufficient Ship Power";
			}
			if (blockTotal <= 0) {
				// Assigned rather than appended, so an empty design shows only this message.
				shipNotice = "No Design Selected";
			}
		}

	}
	private void configureFromFile(string fileContents)
	{
		SimpleJSON.JSONNode parsedFile = SimpleJSON.JSON.Parse (fileContents);
		shipname = parsedFile ["name"].Value;
		gridSize = parsedFile ["gridSize"].AsInt;
		gridString = parsedFile ["gridString"].Value;
		systemString = parsedFile ["systemString"].Value;
		colorString = parsedFile ["colorString"].Value;
		mirrorString = parsedFile ["mirrorString"].Value;
		rotationString = parsedFile ["rotationString"].Value;
		weaponString = parsedFile ["weaponString"].Value;
		if (nameField != null) {
			nameField.text = shipname;
		}
	}
	/// <summary>
	/// Adds a hull block's weight, maneuvering, power and cpu cost, or subtracts them when delete
	/// is true; blockTotal moves by one either way.
	/// </summary>
	private void tallyHull(int blockID, bool delete = false)
	{
		if (delete == false) {
			weight += blockStorage.HullBlocks [blockID].weight;
			manouvering += blockStorage.HullBlocks [blockID].maneuvering;
			power += blockStorage.HullBlocks [blockID].powerCost;
			cpu += blockStorage.HullBlocks [blockID].cpuCopst;
			blockTotal += 1;
		} else {
			weight -= blockStorage.HullBlocks [blockID].weight;
			manouvering -= blockStorage.HullBlocks [blockID].maneuvering;
			power -= blockStorage.HullBlocks [blockID].powerCost;
			cpu -= blockStorage.HullBlocks [blockID].cpuCopst;
			blockTotal -= 1;
		}
	}
	/// <summary>
	/// Maps weapon ids to type flags, and some ids also set isBomb; ids not listed set no type
	/// flag. Radar strength above 0 sets isRadar. Removing a weapon lowers the totals but leaves
	/// every flag set.
	/// </summary>
	private void tallyWeapon(int blockID, bool delete = false)
	{
		if (delete == false) {
			switch (blockID)
			{
			case 0:
			case 4:
			case 18:
				isPlasma = true;
				break;
			case 1:
			case 5:
			case 17:
				isRocket = true;
				break;
			case 3:
			case 6:
				isLaser = true;
				break;
			case 2:
				isOrb = true;
				break;
			case 15:
				isFlak = true;
				break;
			case 8:
				isLaser = true;
				isBomb = true;
				break;
			case 9:
				isPlasma = true;
				isBomb = true;
				break;
			case 10:
				isRocket = true;
				isBomb = true;
				break;
			case 11:
				isOrb = true;
				isBomb = true;
				break;
			case 16:
				isFlak = true;
				isBomb = true;
				break;
			}
			if (blockStorage.WeaponBlocks [blockID].radarStr > 0) {
				isRadar = true;
			}

			weight += blockStorage.WeaponBlocks [blockID].weight;
			power += blockStorage.WeaponBlocks [blockID].powerCost;
			cpu += blockStorage.WeaponBlocks [blockID].cpuCost;
			blockTotal += 1;
		} else
		{
			weight -= blockStorage.WeaponBlocks [blockID].weight;
			power -= blockStorage.WeaponBlocks [blockID].powerCost;
			cpu -= blockStorage.WeaponBlocks [blockID].cpuCost;
			blockTotal -= 1;
		}
	}
	/// <summary>
	/// A positive power or cpu cost adds to usage, while a zero or negative cost raises capacity by
	/// its size: powerCost -20 adds 20 to powerMax. generateFromString compares usage with these
	/// maxima to judge the design.
	/// </summary>
	private void tallySystem(int blockID, bool delete=false)
	{
		if (delete == false) {
			if (blockStorage.SystemBlocks [blockID].isShield) {
				isShield = true;
			}
			weight += blockStorage.SystemBlocks [blockID].weight;
			manouvering += blockStorage.SystemBlocks [blockID].maneuvering;
			if (blockStorage.SystemBlocks [blockID].powerCost > 0) {
				power += blockStorage.SystemBlocks [blockID].powerCost;
			} else {
				powerMax -= blockStorage.SystemBlocks [blockID].powerCost;
			}
			if (blockStorage.SystemBlocks [blockID].cpuCost > 0) {
				cpu += blockStorage.SystemBlocks [blockID].cpuCost;
			} else {
				cpuMax -= blockStorage.SystemBlocks [blockID].cpuCost;
			}
			capacitor += blockStorage.SystemBlocks [blockID].capacitor;
			thrust += blockStorage.SystemBlocks [blockID].thrust;
			blockTotal += 1;
		} else
		{
			weight -= blockStorage.SystemBlocks [blockID].weight;
			manouvering -= blockStorage.SystemBlocks [blockID].maneuvering;
			if (blockStorage.SystemBlocks [blockID].powerCost > 0) {
				power -= blockStorage.SystemBlocks [blockID].powerCost;
			} else {
				powerMax += blockStorage.SystemBlocks [blockID].powerCost;
			}
			if (blockStorage.SystemBlocks [blockID].cpuCost > 0) {
				cpu -= blockStorage.SystemBlocks [blockID].cpuCost;
			} else {
				cpuMax += blockStorage.SystemBlocks [blockID].cpuCost;
			}

			capacitor -= blockStorage.SystemBlocks [blockID].capacitor;
			thrust -= blockStorage.SystemBlocks [blockID].thrust;
			blockTotal -= 1;
		}
	}
	/// <summary>
	/// Zeroes totals and flags like reset but keeps the drawn blocks and does not reload. If
	/// gridString is set, the next Update draws the strings again, adding new blocks.
	/// </summary>
	public void clear()
	{
		cpu = 0;
		cpuMax = 0;
		power = 0;
		powerMax = 0;
		thrust = 0;
		manouvering = 0;
		blockTotal = 0;
		weight = 0;
		capacitor = 0;
		isBomb = false;
		isPlasma = false;
		isRocket = false;
		isLaser = false;
		isOrb = false;
		isFlak = false;
		isShield = false;
		isRadar = false;
		validDesign= true;
		loaded = false;
		shipInput = false;
		drawOnce = false;
	}
}
