/*
 * Runs endless mode by spawning waves of ship designs loaded as JSON. Start requests the design
 * queue; on error it reads a cached manifest.fleet file, and on success it caches the fresh
 * response. It then fills designs and queues twenty waves ahead. After that, Update adds a wave 10
 * seconds past nextSpawn's starting value and every 15 seconds after. addwave picks an encounter
 * type, chooses designs by grid size and instantiates BlankShip copies with an aiController
 * pattern file, stacking waves upward in y.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;

public class endlessController : MonoBehaviour {

	/// <summary>
	/// Null until Start has finished loading, which keeps Update idle until then.
	/// </summary>
	public JSONNode[] designs;

	public GameObject BlankShip;
	public GameObject smallIndicator;
	public List<GameObject> shipCollection;
	public float endlessTimer;
	public float nextSpawn;
	public float bossAccum;
	public enum EncounterType {BOSS = 0, SUICIDE = 1, FAN = 2, BANK = 3, DOUBLE = 4};

	/// <summary>
	/// Y position of the next wave; each wave advances it by 60, and a boss wave by 120.
	/// </summary>
	float lastYPlacement;

	// Use this for initialization
	IEnumerator Start () {
        WWWForm form = new WWWForm();
        form.AddField("type","endlessQueue");
        WWW ww = new WWW("https://studio.example/vulture/endpoint.php",form);
        // Yields once per frame until the request completes, so Start does not block the frame.
        while (!ww.isDone){ yield return null; }
        
        JSONNode N;
        
        // On a request error the last cached manifest is parsed; on success the response is
        // written to that file so later runs can fall back to it.
        if(!string.IsNullOrEmpty(ww.error))
        {
            FileInput FI = new FileInput();
            FI.getFile(OSController.ShipContentPath()+"/manifest.fleet");
            N = JSON.Parse(FI.FileContents);
        }
        else
        {
            N = JSON.Parse(ww.text);
            FileInput FI = new FileInput();
            FI.getFile(OSController.ShipContentPath()+"/manifest.fleet");
            FI.writeFile(ww.text);
        }
        
        designs = new JSONNode[N.Count];
        for(int i = 0; i < N.Count; i++)
        {
            // Designs are read by the string keys "0" up to Count-1.
            designs[i] = N[""+i];
        }
        
        Debug.Log(ww.text);
		
		// Waves start at y 50; the twenty queued waves push lastYPlacement to at least 1250.
		lastYPlacement = 50;
		populateShips ();
		endlessTimer = 0;
		// endlessTimer was reset to 0, so the first timed wave comes 10 seconds past nextSpawn's
		// starting value.
		nextSpawn += 10;

	}

	void Update () {
		if (designs == null) return;
		endlessTimer += Time.deltaTime;
		if (endlessTimer >= nextSpawn) {
			addwave ();
			// Later waves follow every 15 seconds, with at most one wave added per frame.
			nextSpawn += 15;
		}

	}

	public void populateShips(){
		for (int i = 0; i < 20; i++) {
			addwave ();
		}
	}

	public void addwave(){
		JSONNode[] jsons=null;
		string[] patFiles = null;
		Vector2[] placement = null;
		// The integer Random.Range excludes its maximum, so this yields 1 to 4 and never BOSS;
		// BOSS comes only from bossAccum below.
		EncounterType rand = (EncounterType)Random.Range (1, 5);
		float ypos = lastYPlacement;
		float blinkDuration = .5f;
		bossAccum += 1;
		// The bound of 7 to 13 is redrawn on each call, so a boss comes after at least 8 waves and
		// at the latest on the 14th, when bossAccum reaches 14.
		if (bossAccum > 7+Random.Range(0,7)) {
			bossAccum = 0;
			rand = EncounterType.BOSS;
		}
		switch(rand){ 
		// The default branch covers BANK: two ships stacked 15 units below and 15 units above the
		// wave's y.
		default:
			jsons= new JSONNode[2];
			jsons[0] = pickShip (8, 28);
			jsons[1] = pickShip (8, 28);
			patFiles= new string[2];
			patFiles[0] = "Endless_2_1_"+Random.Range(1,5)+".pattern";
			patFiles[1] = "Endless_2_1_"+Random.Range(1,5)+".pattern";
			placement = new Vector2[2];
			placement[0] = new Vector2 (0, -15);
			placement[1] = new Vector2 (0, 15);
		break;
		case EncounterType.BOSS:
			jsons= new JSONNode[1];
			jsons[0] = pickShip (28, 40);
			patFiles= new string[1];
			patFiles[0] = "Endless_1_"+Random.Range(1,5)+".pattern";
			placement = new Vector2[1];
			placement[0] = new Vector2 (0, 0);
			// Boss waves add 60 here on top of the usual 60 at the end, leaving 120 units before
			// the next wave.
			lastYPlacement += 60;
			blinkDuration = 3f;
		break;
		case EncounterType.FAN:
			jsons= new JSONNode[3];
			jsons[0] = pickShip (8, 16);
			jsons[1] = pickShip (8, 16);
			jsons[2] = pickShip (8, 16);
			patFiles= new string[3];
			// Each slot uses its own _A, _B or _C pattern variant, with the variant number 1 or 2.
			patFiles[0] = "Endless_3_1_"+Random.Range(1,3)+"_A.pattern";
			patFiles[1] = "Endless_3_1_"+Random.Range(1,3)+"_B.pattern";
			patFiles[2] = "Endless_3_1_"+Random.Range(1,3)+"_C.pattern";
			placement = new Vector2[3];
			placement[0] = new Vector2 (-15, 0);
			placement[1] = new Vector2 (15, 0);
			placement[2] = new Vector2 (0, -5);
		break;
		case EncounterType.DOUBLE:
			jsons= new JSONNode[2];
			jsons[0] = pickShip (8, 28);
			jsons[1] = pickShip (8, 28);
			patFiles= new string[2];
			patFiles[0] = "Endless_2_2_"+Random.Range(1,4)+".pattern";
			patFiles[1] = "Endless_2_2_"+Random.Range(1,4)+".pattern";
			placement = new Vector2[2];
			placement[0] = new Vector2 (-15, 0);
			placement[1] = new Vector2 (15, 0);
		break;
		case EncounterType.SUICIDE:
			jsons = new JSONNode[3];
			jsons[0] = pickShip (8, 16);
			jsons[1] = pickShip (8, 16);
			jsons[2] = pickShip (8, 16);
			patFiles= new string[3];
			patFiles[0] = "Endless_3_2_"+Random.Range(1,4)+".pattern";
			patFiles[1] = "Endless_3_2_"+Random.Range(1,4)+".pattern";
			patFiles[2] = "Endless_3_2_"+Random.Range(1,4)+".pattern";
			placement = new Vector2[3];
			placement[0] = new Vector2 (-15, 0);
			placement[1] = new Vector2 (15, 0);
			placement[2] = new Vector2 (0, 0);
		break;
		}
		shipFrame tempFrame;
		for (int i = 0; i < jsons.Length; i++) {
			// Ship i spawns at its placement offset from x 0 and the wave's ypos.
			tempFrame = (Instantiate(BlankShip,new Vector3(placement[i].x,ypos+placement[i].y,0f),Quaternion.identity).GetComponent<shipFrame>()); 
			JSONNode loadDesign = jsons[i];
			tempFrame.gridSize = loadDesign["gridSize"].AsInt;
			tempFrame.gridString = loadDesign["gridString"].Value;
			tempFrame.systemString = loadDesign["systemString"].Value;
			tempFrame.colorString = loadDesign["colorString"].Value;
			tempFrame.mirrorString = loadDesign["mirrorString"].Value;
			tempFrame.rotationString = loadDesign["rotationString"].Value;
			tempFrame.weaponString = loadDesign["weaponString"].Value;
			tempFrame.blinkDuration = blinkDuration;
			// The aiController is added at runtime and receives the pattern file chosen for this
			// ship.
			aiController tempAI = tempFrame.gameObject.AddComponent<aiController>();
			tempAI.filePath = patFiles[i];
			shipCollection.Add (tempFrame.gameObject);
			tempAI.indicator = smallIndicator;
		}
		lastYPlacement += 60;
	}

	public JSONNode pickShip(int minSize, int maxSize){
		int ranSize = 0;
		JSONNode design = null;
		// fits records whether any design lies in the size range; when none does, the loop accepts
		// the first random design instead of drawing forever.
		bool fits = System.Array.Exists(designs, d => d["gridSize"].AsInt >= minSize && d["gridSize"].AsInt <= maxSize);
		// Keeps drawing random designs until one has a gridSize within [minSize, maxSize];
		// pickShip(28, 40) returns only designs of size 28 to 40 when such a design exists.
		while (design == null || fits && (ranSize < minSize || ranSize > maxSize)) {
			design = designs [Random.Range (0, designs.Length)];
			ranSize = design ["gridSize"].AsInt;  
		}
		return design;
	}

	/// <summary>
	/// Smaller designs get more ships: under 12 gives 2 to 5, under 22 gives 1 to 3, and 22 to 27
	/// gives 1, because Random.Range(1, 2) returns only 1.
	/// </summary>
	public int pickShipCount(JSONNode design){
		int countRan = 1 ;
		int ranSize = design["gridSize"].AsInt;  
		if (ranSize < 12) {
			countRan = Random.Range (2, 6);
		} else if (ranSize < 22) {
			countRan = Random.Range (1, 4);
		} else if (ranSize < 28) {
			countRan = Random.Range (1, 2);
		}else{
			countRan = 1;
		}
		return countRan;
	}

	/// <summary>
	/// One ship always gets pattern 6 and two ships get 1 to 5; three or more ships draw from 0
	/// upward, with a draw of 1 replaced by 0 or 2, so 1 never occurs for them.
	/// </summary>
	public int pickPattern(int shipcount){
		int pattern=1;
		switch (shipcount){
		case 1:
			pattern = 6;
		break;
		case 2:
			pattern = Random.Range (0, 5)+1;
		break;
		case 3:
			pattern = Random.Range (0, 5);
			if(pattern == 1){
				pattern = Random.Range(0,2)==1?0:2;
			}
		break;
		default:
			pattern = Random.Range (0, 6);
			if(pattern == 1){
				pattern = Random.Range(0,2)==1?0:2;
			}
		break;
		}

		return pattern;
	}
}
