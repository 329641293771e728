/*
 * Builds a ship out of a square grid of blocks and then flies, arms and destroys it. Start loads
 * the layout from a JSON file into comma-separated strings; buildTemplate walks the grid and calls
 * makeBlock for each cell, which spawns the hull, system and weapon objects and adds their stats
 * through the tally methods. Update then switches the hull on once the ship reaches its activation
 * height, starts tracePower scans, damps momentum and sends it to the Rigidbody2D. The bomb lists,
 * the real bomb counts and currentBomb are shared by buildTemplate, reportBomb, changeBomb and
 * addBomb. hitNotify counts hits and starts the explode coroutine.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using TALLEDEX.Pool;

public class shipFrame : MonoBehaviour {

	/// <summary>
	/// Cleared by hitNotify when an explosion starts, so later hits cannot start a second one.
	/// </summary>
	public bool isActive = true;
	/// <summary>
	/// Set by Update, together with deactivating the ship, once it falls to y &lt;= -55.
	/// </summary>
	public bool stopSpawn = false;
	public GameObject radarIndicator = null;
	public bool isRemote = false;

	public float Drag = 0.1f;
	public float rDrag = 0.05f;
	public float rSpeed = 10f;
	public float rof = 0.5f;
	public bool hasScanned = false;
	public bool finishScan = false;

	public bool isHit = false;
	/// <summary>
	/// Incremented by notifyScan.
	/// </summary>
	public int responseCount;
	public int shootDirection = 1;

	/// <summary>
	/// Filled by buildTemplate with one slot more than the number of built blocks, so the last slot
	/// stays null; every loop over it checks for null.
	/// </summary>
	public Static_Block[] components;
	bool[] componentChecklist;
	/// <summary>
	/// Hits since the last explosion check; hitNotify explodes the ship once this reaches 30% of
	/// blockTotal.
	/// </summary>
	public int hitCount;
	bool traceActive;
	public float recharge = 1;
	public bool explodeActive = false;
	public bool bombKeyUp = true;
	/// <summary>
	/// Core blocks found during the build; tracePower starts one power trace from each of them.
	/// </summary>
	public Queue<Static_Block> coreList;
	/// <summary>
	/// Snapshot of coreList taken at the start of each tracePower run.
	/// </summary>
	protected Static_Block[] workingList;




	/// <summary>
	/// The x and y momentum are written to the rigidbody velocity each frame and decay toward zero
	/// on frames with no input.
	/// </summary>
	public float xMomentum;
	public float yMomentum;
	public float rMomentum;
	public string shipFile = string.Empty;
	/// <summary>
	/// Side length of the block grid; the file data replaces it, and each grid string must hold
	/// gridSize*gridSize entries.
	/// </summary>
	public int gridSize = 64;
	public int shipID;
	public float imgScale = 1;
	/// <summary>
	/// Base scale, imgScale included, taken in Start; hull enabling flips its y for non-user ships,
	/// and Update narrows its x with speed.
	/// </summary>
	Vector3 iniScale;

	public Rigidbody2D physics;

	public bool shooting;
	public int weaponType;
	/// <summary>
	/// Fourteen projectile pools looked up by scene object name in Start; they stay null when
	/// level.staticimg is set.
	/// </summary>
	public GameObjectPool[] weapons;

	public bool bombing;
	public int bombID;
	/// <summary>
	/// Bomb blocks of each type counted while building; buildTemplate copies them into the Real
	/// counts.
	/// </summary>
	public int plasmaBombCount;
	public int rocketBombCount;
	public int lazerBombCount;
	public int orbBombCount;
	public int flakBombCount;

	public int plasmaCount;
	public int rocketCount;
	public int lazerCount;
	public int orbCount;
	public int flakCount;

	public int fittingCount;

	/// <summary>
	/// Bombs still usable per type: lowered by reportBomb, raised by addBomb, and shown on the HUD
	/// counters for the user ship.
	/// </summary>
	public int plasmaRealBombCount;
	public int rocketRealBombCount;
	public int lazerRealBombCount;
	public int orbRealBombCount;
	public int flakRealBombCount;
	/// <summary>
	/// Five bomb lists indexed 0 plasma, 1 rocket, 2 lazer, 3 orb, 4 flak. Element 0 of the current
	/// list is the one flagged isActiveBomb.
	/// </summary>
	public List<weapon_block>[]  activeBombs;
	/// <summary>
	/// Used bombs, moved here by reportBomb; addBomb moves them back to activeBombs.
	/// </summary>
	public List<weapon_block>[]  inactiveBombs;
	public List<weapon_block>[]  destroyedBombs;

	/// <summary>
	/// Index into the bomb lists, or -1 when no bombs remain.
	/// </summary>
	public int currentBomb;

	public bool shieldActive;

	public bool userShip;

	/// <summary>
	/// Stat totals built up by the tally methods. power and cpu add positive costs, while powerMax
	/// and cpuMax add the amounts supplied by systems whose cost is negative.
	/// </summary>
	public double weight;
	public double power = 0;
	public double cpu = 0;
	public double powerMax = 0;
	public double cpuMax = 0;
	public double thrust;
	public double maneuvering;
	public double capacitor;

	/// <summary>
	/// Incremented once per hull, system and weapon block, so a cell holding all three counts as
	/// three.
	/// </summary>
	public int blockTotal = 0;

	public float collectionDistance = 10;

	/// <summary>
	/// Sum of weapon radarStr values; checkRadar clamps it to 6.
	/// </summary>
	public int radar=0;

	public int weaponCount=0;
	public int wingCount;
	public float bonusHP = 0;

	/// <summary>
	/// Comma-separated per-cell data, in row-major order over x then y.
	/// </summary>
	public string gridString;
	public string rotationString;
	public string colorString;
	public string systemString;
	public string weaponString;
	public string mirrorString;

	public float blinkDuration=3;
	public float blinkSpeed = 0.5f;
	public bool blinkState = true;

	/// <summary>
	/// Block grid indexed [x][y]; a cell with no hull stays null.
	/// </summary>
	public GameObject[][] blocks;

	public bool bossFlag;
	/// <summary>
	/// Stops Start from starting a build while one is running.
	/// </summary>
	bool buildRunning = false;

	/// <summary>
	/// Set once, the first time the ship reaches its activation height; scans only run after that.
	/// </summary>
	bool activeFlag;

	/// <summary>
	/// Requests a power scan. hitNotify sets it after a non-fatal hit and Update clears it when it
	/// starts tracePower.
	/// </summary>
	public bool enableScan = false;
	public bool activeFrame = false;
	public bool built = false;

	public sysControl level;
	private Camera mainCamera;
	public Vector3 defaultCameraPos;

	/// <summary>
	/// Fetched only for non-user ships, and hitNotify reads it only in the non-user branch.
	/// </summary>
	drops droptTable;

	//0 friendly, 1 enemy
	public int teamID;

    public bool blinking=false;
    private float blinkTimer = 0;

	/// <summary>
	/// Set by wing and impulse, and cleared at the end of Update's damping step, so damping is
	/// skipped only on frames where input came in after the previous Update.
	/// </summary>
	public bool xInputActive;
	public bool yInputActive;


	/// <summary>
	/// Null for ships without an aiController; the activation checks in Update then always pass.
	/// </summary>
	aiController brain;

	/// <summary>
	/// Makes sure the analytics death report is sent only once.
	/// </summary>
	bool deathsent=false;

	public bool creditsShip = false; 

	void Start () {

		xMomentum = 0f;
		collectionDistance = 10f;
		yMomentum = 0f;
		hitCount = 0;
		coreList = new Queue<Static_Block>();

		// directorObj may be absent; buildTemplate looks up "level" again if level is still null.
		GameObject directorObj = GameObject.Find("level");
		physics = gameObject.GetComponent<Rigidbody2D>();

		activeBombs = new List<weapon_block>[5];
		inactiveBombs = new List<weapon_block>[5];
		destroyedBombs = new List<weapon_block>[5];

		activeBombs[0] = new List<weapon_block>();
		inactiveBombs[0] = new List<weapon_block>();
		destroyedBombs[0] = new List<weapon_block>();

		activeBombs[1] = new List<weapon_block>();
		inactiveBombs[1] = new List<weapon_block>();
		destroyedBombs[1] = new List<weapon_block>();

		activeBombs[2] = new List<weapon_block>();
		inactiveBombs[2] = new List<weapon_block>();
		destroyedBombs[2] = new List<weapon_block>();

		activeBombs[3] = new List<weapon_block>();
		inactiveBombs[3] = new List<weapon_block>();
		destroyedBombs[3] = new List<weapon_block>();

		activeBombs[4] = new List<weapon_block>();
		inactiveBombs[4] = new List<weapon_block>();
		destroyedBombs[4] = new List<weapon_block>();


		brain = gameObject.GetComponent<aiController> ();

		if (directorObj != null) {
			level = directorObj.GetComponent<sysControl> ();
			shipID = level.register();
		} 

		if (userShip) {

            // The user ship loads the default base design during tutorial step 1 or in the pattern
            // editor, and otherwise the file saved under the "ShipFile" preference. Other ships
            // resolve their file name against the content folder.
            if (PlayerPrefs.GetInt("TutorialStep") == 1 || level.patternEditor)
            {
                shipFile = OSController.DefaultShipsPath() + "/BaseDefault.json";
            }
			else
            {
                shipFile = OSController.ShipSavePath() + PlayerPrefs.GetString("ShipFile");
            }
		} else if(shipFile!=string.Empty) {
			shipFile = OSController.ShipContentPath()+"/" + shipFile;
		}

		// Must run before blocks is allocated below, because configureFromFile replaces gridSize
		// along with the grid strings.
		if(shipFile!=string.Empty)
		{
			FileInput fi = new FileInput ();
			fi.getFile (shipFile);
			configureFromFile (fi.FileContents);
			fi.releaseFile ();
		}

		if (bossFlag) {
			level.registerBoss (this.gameObject);
		}


		// Only the outer array is created here; buildTemplate creates each row.
		blocks = new GameObject[gridSize][];

		if (!userShip) {
			droptTable = gameObject.GetComponent <drops> ();
		} else {
			mainCamera = Camera.main;
			defaultCameraPos = new Vector3 (0, 0, 6);
		}
		rMomentum = 0.001f;

		iniScale = transform.localScale*imgScale;


		// Pool indices 0–4 hold the normal shots and 5–9 the bomb effects, in the order plasma,
		// rocket, beam, orb, flak; 10–13 hold the extra projectile types.
		weapons = new GameObjectPool[14];

		if (!level.staticimg) {
			weapons [0] = GameObject.Find ("PlasmaPool").GetComponent<GameObjectPool> ();
			weapons [1] = GameObject.Find ("RocketPool").GetComponent<GameObjectPool> ();
			weapons [2] = GameObject.Find ("BeamPool").GetComponent<GameObjectPool> ();
			weapons [3] = GameObject.Find ("OrbPool").GetComponent<GameObjectPool> ();
			weapons [4] = GameObject.Find ("FlakPool").GetComponent<GameObjectPool> ();
			weapons [5] = GameObject.Find ("PlasmaBombPool").GetComponent<GameObjectPool> ();
			weapons [6] = GameObject.Find ("RocketBombPool").GetComponent<GameObjectPool> ();
			weapons [7] = GameObject.Find ("BeamEffectPool").GetComponent<GameObjectPool> ();
			weapons [8] = GameObject.Find ("OrbBombPool").GetComponent<GameObjectPool> ();
			weapons [9] = GameObject.Find ("FlakBombPool").GetComponent<GameObjectPool> ();
			weapons [10] = GameObject.Find ("Plasma2Pool").GetComponent<GameObjectPool> ();
			weapons [11] = GameObject.Find ("Lazer2Pool").GetComponent<GameObjectPool> ();
			weapons [12] = GameObject.Find ("SlimePool").GetComponent<GameObjectPool> ();
			weapons [13] = GameObject.Find ("PumpkinPool").GetComponent<GameObjectPool> ();
		}

		traceActive=false;

		// built and buildRunning together make sure the grid is built only once.
		if (!built && !buildRunning) {
			buildRunning = true;
			buildTemplate ();
		}

		// The user ship is always team 0. Other ships keep team 3 if it was set and are otherwise
		// forced to 1; both cases get a radar indicator instance parented to the ship.
		if (userShip) {
			teamID = 0;
		} else {
			if (teamID == 3) {
				teamID = 3;
				radarIndicator = (GameObject)Instantiate (brain.indicator, this.transform.position, Quaternion.identity);
				radarIndicator.transform.SetParent (this.transform);
			} else {
				teamID = 1;
				radarIndicator = (GameObject)Instantiate (brain.indicator, this.transform.position, Quaternion.identity);
				radarIndicator.transform.SetParent (this.transform);
			}
		}
	}

	void OnDrawGizmos ()
	{
		// Marks the ship's position in the editor with a red sphere of radius 4.
		Gizmos.color = Color.red;

		Gizmos.DrawSphere(this.transform.position, 4.0f);
	
	}


	void Update()
	{
		// Nothing moves while the game is paused at timeScale 0.
		if(Time.timeScale > 0)
		{
			// The ship is treated as in play once it has no brain or its y is at most one unit
			// above the brain's moveActivationDistance.
			if(brain==null || this.transform.position.y <= brain.moveActivationDistance + 1)
			{
				// enableScan is cleared before the coroutine starts, so each request produces
				// exactly one trace.
				if(!explodeActive && enableScan && activeFlag )
				{
					enableScan = false;
					StartCoroutine("tracePower");
					activeFrame = true;
				}

				if(transform.position.y <= -55)
				{
					stopSpawn = true;
					gameObject.SetActive(false);
				}


				// Toggling only happens while Round(blinkTimer) is even: at 0.4 s it rounds to 0
				// and toggles, at 0.6 s it rounds to 1 and waits, at 1.6 s it rounds to 2 and
				// toggles again. blink adds a further tenth-of-a-second gate.
				if (blinking&&!level.staticimg) { 
					blinkTimer += Time.deltaTime; 
					// Blinking only ends when blinkState is false. This branch forces the
					// renderers on, then resets the timer and blinkState for the next blink.
					if((blinkTimer>= blinkDuration || !blinking) && !blinkState)
					{	
						//end blinking, making sure it ends in a visible state
						blinking=false;
						blink(true);
						blinkTimer = 0;
						blinkState=true;
					}
					else if(Mathf.Round(blinkTimer)%2==0)
					{
						blink (blinkState);
					}
				}

				// On the first frame in play the hull blocks, which were built inactive, are
				// switched on. Non-user ships also start blinking.
				if(brain==null || this.transform.position.y <= brain.moveActivationDistance + 1 || level.staticimg) {					
					if(!activeFlag)
					{
						activeFlag = true;
						enableScan = true;
						if(userShip) {
							forceEnableHull();
						}
						else{
							blinking=true;
							forceEnableHull ();
						}
					}
				}
			}
			
			if (!level.staticimg) {
				if (!xInputActive&&xMomentum != 0) {
					// Because xMomentum/xMomentum is 1, ax equals xMomentum*maneuvering/weight/2.
					// With momentum 10, maneuvering 4, weight 8 and dt 1/30, ax is 2.5 and
					// momentum drops to 7.5; the Max/Min clamp stops it from passing zero.
					float ax = xMomentum*((xMomentum/xMomentum*(float)maneuvering)/(float)weight)/2;
					if(xMomentum>0){
						xMomentum = Mathf.Max(xMomentum-ax*Time.deltaTime*30,0);
					}
					else{
						xMomentum = Mathf.Min(xMomentum-ax*Time.deltaTime*30,0);
					}
				}

				if (!yInputActive&&yMomentum != 0) {
					float ay = yMomentum*((yMomentum/yMomentum*(float)maneuvering)/(float)weight)/2;
					if(yMomentum>0){
						yMomentum = Mathf.Max(yMomentum-ay*Time.deltaTime*30,0);
					}
					else{
						yMomentum = Mathf.Min(yMomentum-ay*Time.deltaTime*30,0);
					}
				}
				// The input flags are cleared here, so each frame of thrust needs a fresh wing or
				// impulse call.
				xInputActive = false;
				yInputActive = false;
				if(userShip) {
					// The user ship is kept inside x ±55.5 and y -30..35 by cancelling momentum
					// that points further out; momentum pointing back inward is left alone.
					if(transform.position.x>55.5f && xMomentum>0)
						xMomentum = 0;
					else if(transform.position.x<-55.5f && xMomentum<0)
						xMomentum = 0;
					
					if(transform.position.y>35 && yMomentum>0)
						yMomentum = 0;
					else if(transform.position.y<-30 && yMomentum<0)
						yMomentum = 0;

					checkRadar();
				}

				if (!level.staticimg) {
					

					// NaN momentum is reset to zero before it reaches the rigidbody.
					if (float.IsNaN(yMomentum))
						yMomentum = 0;

					if (float.IsNaN(xMomentum))
						xMomentum = 0;

					// Velocity is applied only to the user ship, or to an AI ship whose y is below
					// its moveActivationDistance.
					if (userShip ||(brain != null && brain.moveActivationDistance > transform.position.y)) {
						if (physics != null) {
							physics.velocity = new Vector2 (xMomentum, yMomentum);
							// The x scale shrinks by |xMomentum|*0.01, capped at 0.5: momentum 30
							// takes off 0.3 and momentum 80 takes off 0.5. The result is
							// multiplied by imgScale.
							transform.localScale = new Vector3 (iniScale.x - Mathf.Max (Mathf.Min (Mathf.Abs (xMomentum) * 0.01f, 0.5f), -0.5f), iniScale.y, iniScale.z) * imgScale;
							if (creditsShip) {
								// Credits ships are also mirrored horizontally.
								transform.localScale = new Vector3 (transform.localScale.x*-1, transform.localScale.y, transform.localScale.z);
							}
						}
					}

					if (userShip && !explodeActive) {
						// The camera follows the ship's x at half scale with a 20-unit offset: x
						// 40 gives camera x 10.
						level.mainCam.swingTo(new Vector3 ((transform.position.x-20)/2, defaultCameraPos.y, -6));
					}
		        }
			}
		}
	}



	public void checkRadar()
	{
		// A value of n hides the first n of the six indicator children under the radar panel's
		// first child, so 0 shows all six and 6 hides all six. Negative values match no case and
		// leave the panel unchanged.
		radar = Mathf.Min (radar, 6);
		switch (radar) {
		case 0:
			level.radarPanel.transform.GetChild(0).GetChild(0).gameObject.SetActive (true);
			level.radarPanel.transform.GetChild(0).GetChild(1).gameObject.SetActive (true);
			level.radarPanel.transform.GetChild(0).GetChild(2).gameObject.SetActive (true);
			level.radarPanel.transform.GetChild(0).GetChild(3).gameObject.SetActive (true);
			level.radarPanel.transform.GetChild(0).GetChild(4).gameObject.SetActive (true);
			level.radarPanel.transform.GetChild(0).GetChild(5).gameObject.SetActive (true);
			break;
		case 1:
			level.radarPanel.transform.GetChild(0).GetChild(0).gameObject.SetActive (false);
			level.radarPanel.transform.GetChild(0).GetChild(1).gameObject.SetActive (true);
			level.radarPanel.transform.GetChild(0).GetChild(2).gameObject.SetActive (true);
			level.radarPanel.transform.GetChild(0).GetChild(3).gameObject.SetActive (true);
			level.radarPanel.transform.GetChild(0).GetChild(4).gameObject.SetActive (true);
			level.radarPanel.transform.GetChild(0).GetChild(5).gameObject.SetActive (true);
			break;
		case 2:
			level.radarPanel.transform.GetChild(0).GetChild(0).gameObject.SetActive (false);
			level.radarPanel.transform.GetChild(0).GetChild(1).gameObject.SetActive (false);
			level.radarPanel.transform.GetChild(0).GetChild(2).gameObject.SetActive (true);
			level.radarPanel.transform.GetChild(0).GetChild(3).gameObject.SetActive (true);
			level.radarPanel.transform.GetChild(0).GetChild(4).gameObject.SetActive (true);
			level.radarPanel.transform.GetChild(0).GetChild(5).gameObject.SetActive (true);
			break;
		case 3:
			level.radarPanel.transform.GetChild(0).GetChild(0).gameObject.SetActive (false);
			level.radarPanel.transform.GetChild(0).GetChild(1).gameObject.SetActive (false);
			level.radarPanel.transform.GetChild(0).GetChild(2).gameObject.SetActive (false);
			level.radarPanel.transform.GetChild(0).GetChild(3).gameObject.SetActive (true);
			level.radarPanel.transform.GetChild(0).GetChild(4).gameObject.SetActive (true);
			level.radarPanel.transform.GetChild(0).GetChild(5).gameObject.SetActive (true);
			break;
		case 4:
			level.radarPanel.transform.GetChild(0).GetChild(0).gameObject.SetActive (false);
			level.radarPanel.transform.GetChild(0).GetChild(1).gameObject.SetActive (false);
			level.radarPanel.transform.GetChild(0).GetChild(2).gameObject.SetActive (false);
			level.radarPanel.transform.GetChild(0).GetChild(3).gameObject.SetActive (false);
			level.radarPanel.transform.GetChild(0).GetChild(4).gameObject.SetActive (true);
			level.radarPanel.transform.GetChild(0).GetChild(5).gameObject.SetActive (true);
			break;
		case 5:
			level.radarPanel.transform.GetChild(0).GetChild(0).gameObject.SetActive (false);
			level.radarPanel.transform.GetChild(0).GetChild(1).gameObject.SetActive (false);
			level.radarPanel.transform.GetChild(0).GetChild(2).gameObject.SetActive (false);
			level.radarPanel.transform.GetChild(0).GetChild(3).gameObject.SetActive (false);
			level.radarPanel.transform.GetChild(0).GetChild(4).gameObject.SetActive (false);
			level.radarPanel.transform.GetChild(0).GetChild(5).gameObject.SetActive (true);
			break;
		case 6:
			level.radarPanel.transform.GetChild(0).GetChild(0).gameObject.SetActive (false);
			level.radarPanel.transform.GetChild(0).GetChild(1).gameObject.SetActive (false);
			level.radarPanel.transform.GetChild(0).GetChild(2).gameObject.SetActive (false);
			level.radarPanel.transform.GetChild(0).GetChild(3).gameObject.SetActive (false);
			level.radarPanel.transform.GetChild(0).GetChild(4).gameObject.SetActive (false);
			level.radarPanel.transform.GetChild(0).GetChild(5).gameObject.SetActive (false);
			break;
		}
	}


	IEnumerator enableHull()
	{

		// Switches on one block per frame. The y flip of iniScale afterwards flips sign on every
		// call.
		for (int i = 0; i < components.Length; i++) {
			if (components [i]) {
				components [i].gameObject.SetActive (true);
				yield return null;
			}
		} 

		if (!userShip) {
			iniScale = new Vector3 (iniScale.x, iniScale.y * -1, iniScale.z);
		}

       
	}



    void forceEnableHull()
    {

        // Same effect as enableHull but within one frame. Each call flips the y of iniScale, so
        // two calls restore it.
        for (int i = 0; i < components.Length; i++)
        {
            if (components[i])
            {
                components[i].gameObject.SetActive(true);
            }
        }

       
        if (!userShip)
        {
            iniScale = new Vector3(iniScale.x, iniScale.y * -1, iniScale.z);
        }


    }







    public void buildTemplate()
	{
		
		// Covers the case where Start did not find the level object.
		if (level == null) {
			level = GameObject.Find ("level").GetComponent<sysControl> ();
		}

		shipID = level.register ();

		// Every split array is indexed by cellIndex = i*gridSize + j: for gridSize 64, cell (2,5)
		// is entry 133.
		string[] hexGrids = gridString.Split (',');
		string[] rotationGrids = rotationString.Split (',');
		string[] mirrorGrids = mirrorString.Split (',');
		string[] hexColors = colorString.Split (',');
		string[] systemGrids = systemString.Split (',');
		string[] weaponGrids = weaponString.Split (',');



		int cellIndex = 0;
		int counter = 0;
		GameObject tempBlock;
		Static_Block[] tempList = new Static_Block[gridSize*gridSize];

		// An AI ship's aiController adds its non-zero bonuses to the totals, except shieldHP,
		// which replaces bonusHP.
		if (!userShip) {
			aiController iControl = gameObject.GetComponent<aiController>();
			if(iControl.energyRecharge!=0)
				capacitor+=iControl.energyRecharge;
			if(iControl.thrust!=0)
				thrust+=iControl.thrust;
			if(iControl.manouvering!=0)
				maneuvering+=iControl.manouvering;
			if(iControl.weight!=0)
				weight+=iControl.weight;
			if(iControl.shieldHP!=0)
				bonusHP = iControl.shieldHP;
		}

		for (int i = 0; i < gridSize; i++) {
			blocks[i] = new GameObject[gridSize];
			for (int j = 0; j < gridSize; j++) {
				// An empty system entry becomes -1, which makeBlock reads as no system.
				if (systemGrids [cellIndex] == string.Empty) {
					systemGrids [cellIndex] = "-1";
				}

				tempBlock = makeBlock (hexGrids [cellIndex], i, j, rotationGrids [cellIndex], hexColors [cellIndex], int.Parse(systemGrids [cellIndex]), weaponGrids [cellIndex], mirrorGrids [cellIndex]);
				// makeBlock returns null for an empty hull id, and that cell stays empty.
				if (tempBlock != null) {
					blocks [i] [j] = tempBlock;

					blocks [i][j].transform.SetParent(this.transform);
					tempList [counter] = blocks [i][j].GetComponent<Static_Block> ();
					if (tempList [counter].isWing) {
						wingCount++;
					}
					tempList [counter].shipID = this.shipID;
					// Shield and core flags come from the linked system block. Shields get their
					// HP from the system's ShieldHP plus bonusHP and move to the "Shields" layer;
					// cores go into coreList for power tracing.
					if (tempList [counter] != null && tempList [counter].linkedSystem != null) {
						tempList [counter].isShield = tempList [counter].linkedSystem.GetComponent<system_block> ().isShield;
						if (tempList [counter].isShield) {
							tempList [counter].currentHP = tempList [counter].linkedSystem.GetComponent<system_block> ().ShieldHP + (int)bonusHP;
							tempList [counter].maxHP = tempList [counter].linkedSystem.GetComponent<system_block> ().ShieldHP + (int)bonusHP;
							tempList [counter].gameObject.layer = LayerMask.NameToLayer ("Shields");
						}
						tempList [counter].isCore = tempList [counter].linkedSystem.GetComponent<system_block> ().isCore;
						if (tempList [counter].isCore) {
							registerCore (blocks [i] [j]);
						}


						if (tempList [counter].linkedWeapon != null) {
							tempList [counter].isWeapon = true;
							// The projectile ID is read from the hull block's second child.
							tempList [counter].projectileID = blocks [i] [j].transform.GetChild (1).gameObject.GetComponent<weapon_block> ().projectileID;
						}

					}
					tempList [counter].xPos = i;
					tempList [counter].yPos = j;
					// Blocks are built inactive and stay hidden until Update enables the hull.
					tempBlock.SetActive(false);
					counter++;
				}
				cellIndex++;
			}
		}


		// System.Array.Copy copies the built blocks in grid order; the extra trailing slot stays
		// null.
		components = new Static_Block[counter+1];
		System.Array.Copy (tempList, components, counter);


		plasmaRealBombCount = plasmaBombCount;
		rocketRealBombCount = rocketBombCount;
		lazerRealBombCount = lazerBombCount;
		orbRealBombCount = orbBombCount;
		flakRealBombCount = flakBombCount;
		// Starting at 3 makes changeBomb try flak first, then plasma, rocket, lazer and orb. The
		// flag set just below is cleared again by changeBomb before it picks.
		currentBomb = 3;

		if (activeBombs [currentBomb] != null && activeBombs [currentBomb].Count > 0) {
			weapon_block currentBombBlock = activeBombs [currentBomb] [0];
			currentBombBlock.isActiveBomb = true;
		}


		if (userShip) {
			level.plasmaBombTimer.counter.text = "" + plasmaRealBombCount;
			level.rocketBombTimer.counter.text = "" + rocketRealBombCount;
			level.lazerBombTimer.counter.text = "" + lazerRealBombCount;
			level.orbBombTimer.counter.text = "" + orbRealBombCount;
            level.flakBombTimer.counter.text = "" + flakRealBombCount;
        }

		changeBomb ();

		built = true;
		buildRunning = false;
	}


	public void reportBomb()
	{
		// Called after the current bomb is used: it lowers the count chosen by the block's
		// projectileID, moves the block to inactiveBombs, and flags the next bomb of the same
		// type, or moves on to another type through changeBomb.
		if (activeBombs [currentBomb] != null && activeBombs [currentBomb].Count > 0) {
			
			weapon_block currentBombBlock = activeBombs [currentBomb] [0];
			currentBombBlock.isActiveBomb = false;
			switch (currentBombBlock.projectileID) {
			case 0:
				plasmaRealBombCount--;
				break;
			case 1:
				rocketRealBombCount--;
				break;
			case 2:
				lazerRealBombCount--;
				break;
			case 3:
				orbRealBombCount--;
				break;
            case 4:
                flakRealBombCount--;
                break;
            }
			inactiveBombs[currentBomb].Add(currentBombBlock);
			activeBombs [currentBomb].Remove (currentBombBlock);

			if (userShip) {
				level.plasmaBombTimer.counter.text = "" + plasmaRealBombCount;
				level.rocketBombTimer.counter.text = "" + rocketRealBombCount;
				level.lazerBombTimer.counter.text = "" + lazerRealBombCount;
				level.orbBombTimer.counter.text = "" + orbRealBombCount;
                level.flakBombTimer.counter.text = "" + flakRealBombCount;
            }
			if (activeBombs != null && activeBombs [currentBomb].Count > 0) {
				bombing = false;
				weapon_block currentBombBlock2 = activeBombs [currentBomb] [0];
				currentBombBlock2.isActiveBomb = true;
			} else {
				bombing=false;
				changeBomb ();
			}
		}
	}

	public void changeBomb()
	{

		//if no bombs are left don't go changing over stuff
		if (rocketRealBombCount + lazerRealBombCount + orbRealBombCount + flakRealBombCount + plasmaRealBombCount <= 0) {
			currentBomb = -1;
			return;
		}

		// When any bomb remains, currentBomb must be 0–4 by this point; addBomb sets it to 0
		// before calling for this reason.
		if(activeBombs!=null && currentBomb<activeBombs.Length && activeBombs[currentBomb]!=null && activeBombs [currentBomb].Count > 0) {
			weapon_block currentBombBlock = activeBombs [currentBomb] [0];
			currentBombBlock.isActiveBomb = false;
		}

		if (userShip) {
			level.plasmaBombTimer.highlight.SetActive (false);
			level.rocketBombTimer.highlight.SetActive (false);
			level.lazerBombTimer.highlight.SetActive (false);
			level.orbBombTimer.highlight.SetActive (false);
			level.flakBombTimer.highlight.SetActive (false);
		}

		// Each case tries the following types in cyclic order and the current type last. For
		// example, at 1 with only rockets left, lazer, orb, flak and plasma fail and rocket is
		// chosen again. Only the chosen type's HUD highlight is turned back on.
		switch (currentBomb)
		{
		case 0://plasma
			if (rocketRealBombCount > 0) {
				currentBomb = 1;
				if (userShip) {
					level.rocketBombTimer.highlight.SetActive (true);
				}
			}
			else if (lazerRealBombCount > 0) {
				currentBomb = 2;
				if (userShip) {
					level.lazerBombTimer.highlight.SetActive (true);
				}
			}
			else if (orbRealBombCount > 0) {
				currentBomb = 3;
				if (userShip) {
					level.orbBombTimer.highlight.SetActive (true);
				}
			}
			else if (flakRealBombCount > 0) {
				currentBomb = 4;
				if (userShip) {
					level.flakBombTimer.highlight.SetActive (true);
				}
			}
			else if (plasmaRealBombCount > 0) {
				currentBomb = 0;
				if (userShip) {
					level.plasmaBombTimer.highlight.SetActive (true);
				}
			} 
			else {
				if (userShip) {
					level.flakBombTimer.highlight.SetActive (false);
					level.orbBombTimer.highlight.SetActive (false);
					level.lazerBombTimer.highlight.SetActive (false);
					level.rocketBombTimer.highlight.SetActive (false);
					level.plasmaBombTimer.highlight.SetActive (false);
				}
				currentBomb = -1;
			}
			break;

		case 1://rocket
			if (lazerRealBombCount > 0) {
				currentBomb = 2;
				if (userShip) {
					level.lazerBombTimer.highlight.SetActive (true);
				}
			}
			else if (orbRealBombCount > 0) {
				currentBomb = 3;
				if (userShip) {
					level.orbBombTimer.highlight.SetActive (true);
				}
			}
			else if (flakRealBombCount > 0) {
				currentBomb = 4;
				if (userShip) {
					level.flakBombTimer.highlight.SetActive (true);
				}
			}
			else if (plasmaRealBombCount > 0) {
				currentBomb = 0;
				if (userShip) {
					level.plasmaBombTimer.highlight.SetActive (true);
				}
			} else if (rocketRealBombCount > 0) {
				currentBomb = 1;
				if (userShip) {
					level.rocketBombTimer.highlight.SetActive (true);
				}
			} else {
				if (userShip) {
					level.flakBombTimer.highlight.SetActive (false);
					level.orbBombTimer.highlight.SetActive (false);
					level.lazerBombTimer.highlight.SetActive (false);
					level.rocketBombTimer.highlight.SetActive (false);
					level.plasmaBombTimer.highlight.SetActive (false);
				}
				currentBomb = -1;
			}
			break;

		case 2:
			if (orbRealBombCount > 0) {
				currentBomb = 3;
				if (userShip) {
					level.orbBombTimer.highlight.SetActive (true);
				}
			}
			else if (flakRealBombCount > 0) {
				currentBomb = 4;
				if (userShip) {
					level.flakBombTimer.highlight.SetActive (true);
				}
			}
			else if (plasmaRealBombCount > 0) {
				currentBomb = 0;
				if (userShip) {
					level.plasmaBombTimer.highlight.SetActive (true);
				}
			} else if (rocketRealBombCount > 0) {
				currentBomb = 1;
				if (userShip) {
					level.rocketBombTimer.highlight.SetActive (true);
				}
			}else if (lazerRealBombCount > 0) {
				currentBomb = 2;
				if (userShip) {
					level.lazerBombTimer.highlight.SetActive (true);
				}
			}else {
				if (userShip) {
					level.flakBombTimer.highlight.SetActive (false);
					level.orbBombTimer.highlight.SetActive (false);
					level.lazerBombTimer.highlight.SetActive (false);
					level.rocketBombTimer.highlight.SetActive (false);
					level.plasmaBombTimer.highlight.SetActive (false);
				}
				currentBomb = -1;
			}
			break;

		case 3:
			if (flakRealBombCount > 0) {
				currentBomb = 4;
				if (userShip) {
					level.flakBombTimer.highlight.SetActive (true);
				}
			} else if (plasmaRealBombCount > 0) {
				currentBomb = 0;
				if (userShip) {
					level.plasmaBombTimer.highlight.SetActive (true);
				}
			} else if (rocketRealBombCount > 0) {
				currentBomb = 1;
				if (userShip) {
					level.rocketBombTimer.highlight.SetActive (true);
				}
			} 
			else if (lazerRealBombCount > 0) {
				currentBomb = 2;
				if (userShip) {
					level.lazerBombTimer.highlight.SetActive (true);
				}
			}
			else if (orbRealBombCount > 0) {
				currentBomb = 3;
				if (userShip) {
					level.orbBombTimer.highlight.SetActive (true);
				}
			} else {
				if (userShip) {
					level.flakBombTimer.highlight.SetActive (false);
					level.orbBombTimer.highlight.SetActive (false);
					level.lazerBombTimer.highlight.SetActive (false);
					level.rocketBombTimer.highlight.SetActive (false);
					level.plasmaBombTimer.highlight.SetActive (false);
				}
				currentBomb = -1;
			}
			break;
        case 4:
            if (plasmaRealBombCount > 0)
            {
                currentBomb = 0;
                if (userShip)
                {
                    level.plasmaBombTimer.highlight.SetActive(true);
                }
            }
            else if (rocketRealBombCount > 0)
            {
                currentBomb = 1;
                if (userShip)
                {
                    level.rocketBombTimer.highlight.SetActive(true);
                }
            }
            else if (lazerRealBombCount > 0)
            {
                currentBomb = 2;
                if (userShip)
                {
                    level.lazerBombTimer.highlight.SetActive(true);
                }
            }
            else if (orbRealBombCount > 0)
            {
                currentBomb = 3;
                if (userShip)
                {
                    level.orbBombTimer.highlight.SetActive(true);
                }
            }
            else if (flakRealBombCount > 0)
            {
                currentBomb = 4;
                if (userShip)
                {
                    level.flakBombTimer.highlight.SetActive(true);
                }
            }
            else
            {
                if (userShip)
                {
                    level.flakBombTimer.highlight.SetActive(false);
                    level.orbBombTimer.highlight.SetActive(false);
                    level.lazerBombTimer.highlight.SetActive(false);
                    level.rocketBombTimer.highlight.SetActive(false);
                    level.plasmaBombTimer.highlight.SetActive(false);
                }
                currentBomb = -1;
            }
            break;

        }

		// Flags the first block of the newly chosen list as the active bomb.
		if (currentBomb!=-1&&activeBombs [currentBomb] != null && activeBombs [currentBomb].Count > 0) {
			weapon_block currentBombBlock = activeBombs [currentBomb] [0];
			currentBombBlock.isActiveBomb = true;
		}
	}

	GameObject makeBlock(string id, int x, int y, string rotation, string hexColor, int system, string weapon, string mirror) {

		GameObject hullBlock = null;
		GameObject systemBlock = null;

		// Grid indices become offsets from the centre: with gridSize 64, index 40 becomes 8.
		x = x - (gridSize/2);
		y = y - (gridSize/2);

		float fRot;

		Vector3 fMir;

		// Rotation counts clockwise quarter turns, so "3" gives -270 degrees. A negative value
		// leaves a negative remainder and falls to the default of 0.
		switch (int.Parse (rotation) % 4) {
		case 0: default:
			fRot = 0;
			break;
		case 1:
			fRot = -90;
			break;
		case 2:
			fRot = -180;
			break;
		case 3:
			fRot = -270;
			break;
		}

		// "1" mirrors x, "2" mirrors y, "3" mirrors both, and anything else leaves the block
		// unmirrored.
		switch (mirror) {
		case "0": default:
			fMir = new Vector3 (1, 1, 1);
			break;
		case "1":
			fMir = new Vector3 (-1, 1, 1);
			break;
		case "2":
			fMir = new Vector3 (1, -1, 1);
			break;
		case "3":
			fMir = new Vector3 (-1, -1, 1);
			break;
		}

		if (id != string.Empty)
		{
			tallyHull (int.Parse (id));

			// The ship position plus the offset is multiplied by imgScale as a whole.
			hullBlock = (GameObject)Instantiate (level.blockData.HullBlocks [int.Parse (id)].gameObject, new Vector3 (this.transform.position.x+x, this.transform.position.y+y, 0)*imgScale, Quaternion.identity);


		}
		if (hullBlock != null) {
			hullBlock.transform.localScale = fMir*imgScale;
			hullBlock.transform.localRotation = Quaternion.Euler (0, 0, fRot);
			// The colour is a hex RGB string split into bytes and divided by 256: "FF8000" gives
			// about 0.996, 0.5 and 0.
			int hexInt = int.Parse(hexColor, System.Globalization.NumberStyles.HexNumber);
			float red = (hexInt>>16)&0xFF;
			float green = (hexInt>>8)&0xFF;
			float blue = (hexInt>>0)&0xFF;
			hullBlock.GetComponent<Base_Block> ().xPos = x;
			hullBlock.GetComponent<Base_Block> ().yPos = y;
			hullBlock.GetComponent<Renderer> ().material.color = new Color (red / 256, green / 256, blue / 256);

			if (system != -1) {
				systemBlock = (GameObject)Instantiate (level.blockData.SystemBlocks[system].gameObject, hullBlock.transform.position, Quaternion.identity);
				tallySystem (system);

				//systemSwitch
				if (system == 5 || system == 6||system==7) {
					systemBlock.transform.localScale = imgScale*new Vector3 (1, 1, 1);
					systemBlock.transform.localRotation = Quaternion.Euler (0, 0, 0f);
				} else {
					systemBlock.transform.localScale = fMir*imgScale;
					systemBlock.transform.localRotation = Quaternion.Euler (0, 0, fRot);
				}
				systemBlock.transform.SetParent (hullBlock.transform);
			}

			if (weapon != string.Empty) {
				GameObject weaponBlock = (GameObject)Instantiate (level.blockData.WeaponBlocks[int.Parse(weapon)].gameObject, new Vector3 (this.transform.position.x+x, this.transform.position.y+y, -1)*imgScale, Quaternion.identity);
				tallyWeapon (int.Parse (weapon));
				weapon_block weaponScript = weaponBlock.GetComponent<weapon_block> ();
				weaponBlock.transform.SetParent (hullBlock.transform);
				hullBlock.GetComponent<Base_Block> ().linkedWeapon = weaponBlock;
				weaponBlock.transform.localScale = fMir*imgScale;

				if (userShip) {
					//associate the weapon to the HUD controls
					int wid=int.Parse (weapon);
					// For the user ship, each weapon id is tied to a HUD timer. For example, ids
					// 0, 4 and 18 share the plasma timer, and the bomb ids 8–11 and 16 go to the
					// bomb timers.
					switch (wid) {
					case 0:
						case 4:
						case 18:
						level.plasmaTimer.registerWeapon (hullBlock.GetComponent<Static_Block> ());
						break;
					case 1:
						case 5:
						case 17:
						level.rocketTimer.registerWeapon (hullBlock.GetComponent<Static_Block> ());
						break;
					case 3:
						case 6:

						level.lazerTimer.registerWeapon (hullBlock.GetComponent<Static_Block> ());
						break;
					case 2: 

						level.orbTimer.registerWeapon (hullBlock.GetComponent<Static_Block> ());
						break;
					case 15:

						level.flakTimer.registerWeapon (hullBlock.GetComponent<Static_Block> ());
						break;
					case 8: 

						level.lazerBombTimer.registerWeapon (hullBlock.GetComponent<Static_Block> ());
						break;
					case 9: 

						level.plasmaBombTimer.registerWeapon (hullBlock.GetComponent<Static_Block> ());
						break;
					case 10: 

						level.rocketBombTimer.registerWeapon (hullBlock.GetComponent<Static_Block> ());
						break;
					case 11: 

						level.orbBombTimer.registerWeapon (hullBlock.GetComponent<Static_Block> ());
						break;
					case 16: 

						level.flakBombTimer.registerWeapon (hullBlock.GetComponent<Static_Block> ());
						break;
					}
				}
				
				
				// Bomb ids fill their lists as 9→0 plasma, 10→1 rocket, 8→2 lazer, 11→3 orb and
				// 16→4 flak. Every other listed id only raises a weapon count.
				switch (int.Parse (weapon)) {
				case 0:
					case 4:
						case 18:
					plasmaCount++;
					break;
				case 1:
					case 5:
						case 17:
					rocketCount++;
					break;
				case 3:
					case 6:
					lazerCount++;
					break;
				case 2: 
					orbCount++;
					break;
				case 15:
					flakCount++;
					break;
				case 8: 
					activeBombs[2].Add (weaponScript);
					lazerBombCount++;
					break;
				case 9: 
					activeBombs[0].Add (weaponScript);
					plasmaBombCount++;
					break;
				case 10: 
					activeBombs[1].Add (weaponScript);
					rocketBombCount++;
					break;
				case 11: 
					activeBombs[3].Add (weaponScript);
					orbBombCount++;
					break;
                case 16:
                    activeBombs[4].Add(weaponScript);
                    flakBombCount++;
                    break;
                }
				
			}

			// linkedSystem is set even when it is null, so callers can test it to tell whether a
			// block has a system.
			hullBlock.GetComponent<Base_Block> ().linkedSystem = systemBlock;
		}
		return hullBlock;
	}

	public void destroyShip()
	{
		// explodeActive is set either way, which blocks further wing and impulse input. Unity
		// cannot start a coroutine on an inactive object, so the explosion only runs when the ship
		// is active.
		explodeActive = true;
		if (gameObject.activeInHierarchy) {
			StartCoroutine ("explode");
		}
	}

	public void repairShip()
	{
		// Swaps this ship for a new instance of level.shipList[level.shipType] at the same
		// position. The old ship and its blocks are deactivated, and its momentum is handed to the
		// new player body.
		gameObject.SetActive (false);
		float xMomentumTemp = xMomentum;
		float yMomentumTemp = yMomentum;

		explodeActive = true;
		userShip = false;

		for (int i = 0; i < components.Length; i++) {
			if (components [i]&&components[i].gameObject.activeInHierarchy) {
				components [i].gameObject.SetActive (false);
			}
		}
		gameObject.SetActive (false);

		level.playerShip = (GameObject)Instantiate (level.shipList [level.shipType], new Vector3 (this.transform.position.x, this.transform.position.y, 0), Quaternion.identity);
		level.playerBody = level.playerShip.GetComponent<shipFrame> ();
		level.mainCam.swingTo (new Vector3 (level.playerBody.defaultCameraPos.x, level.playerBody.defaultCameraPos.y, -6));
		level.statusMarker.setTarget (level.playerBody);

		level.startDelay = false;

		level.playerBody.xMomentum = xMomentumTemp;
		level.playerBody.yMomentum = yMomentumTemp;
	}

	public void addBomb() {
		weapon_block bomb;

		// Restores one used bomb, taking the first non-empty inactive list in the order plasma,
		// rocket, lazer, orb, flak. The HUD counters are updated whether or not this is the user
		// ship.
		if (inactiveBombs[0].Count > 0) {
			bomb = inactiveBombs [0][0];
			activeBombs [0].Add (bomb);
			inactiveBombs[0].Remove (bomb);
			plasmaRealBombCount++;
		} else if (inactiveBombs[1].Count > 0) {
			bomb = inactiveBombs [1][0];
			activeBombs [1].Add (bomb);
			inactiveBombs[1].Remove (bomb);
			rocketRealBombCount++;
		} else if (inactiveBombs[2].Count > 0) {
			bomb = inactiveBombs [2][0];
			activeBombs [2].Add (bomb);
			inactiveBombs[2].Remove (bomb);
			lazerRealBombCount++;
		} else if (inactiveBombs[3].Count > 0) {
			bomb = inactiveBombs [3][0];
			activeBombs [3].Add (bomb);
			inactiveBombs[3].Remove (bomb);
			orbRealBombCount++;
		} else if (inactiveBombs[4].Count > 0) {
			bomb = inactiveBombs [4][0];
			activeBombs [4].Add (bomb);
			inactiveBombs[4].Remove (bomb);
			flakRealBombCount++;
		} else {
			return;
		}

		level.plasmaBombTimer.counter.text = "" + plasmaRealBombCount;
		level.rocketBombTimer.counter.text = "" + rocketRealBombCount;
		level.lazerBombTimer.counter.text = "" + lazerRealBombCount;
		level.orbBombTimer.counter.text = "" + orbRealBombCount;
        level.flakBombTimer.counter.text = "" + flakRealBombCount;

        // With no bomb selected, currentBomb is set to 0 first, so changeBomb starts its search
        // from a valid index.
        if (currentBomb == -1) {
			currentBomb = 0;
			changeBomb ();
		}
	}

	public void registerCore(GameObject block)
	{
		coreList.Enqueue (block.GetComponent<Static_Block> ());
	}

	public IEnumerator tracePower()
	{
		// Traces start from active cores one at a time, one per physics step.
		workingList = new Static_Block[coreList.Count];
		coreList.CopyTo (workingList, 0);
		for (int i = 0; i < workingList.Length; i++) {
			if (workingList [i]&&workingList [i].gameObject.activeInHierarchy) {
				workingList [i].powerTrace ();
				yield return new WaitForFixedUpdate ();
			}

		}

		// After the traces, a visited block is reset and marked as powered. An unvisited block
		// that was powered on the previous scan breaks away, so each block can only be lost once.
		for (int i = 0; i < components.Length; i++) {
			if (components [i] != null) {
				if (components [i].visited) {
					components [i].visited = false;
					components [i].lastPower = true;
				} else {
					components [i].visited = false;
					if (components [i].lastPower) {
						components [i].breakAway ();
					}
				}
			}
		}

        yield return null;
	}


	IEnumerator explode()
	{

		// Breaks away one block per physics step, waiting a step even for empty slots, and then
		// deactivates the ship.
		for (int i = 0; i < components.Length; i++) {
			if (components [i]&&components[i].gameObject.activeInHierarchy) {
				components [i].breakAway ();
			}
			yield return new WaitForFixedUpdate ();
		} 
		if (userShip) {
			userShip = false;
		}

		gameObject.SetActive (false);
	}


	public void hitNotify(){
		
		hitCount++;
		// The threshold is 30% of blockTotal: a ship of 50 blocks explodes on its 15th hit. It
		// only applies to a ship that is built, active and not already exploding.
		if(hitCount>=(blockTotal*0.3f) && isActive && !explodeActive && built){
			explodeActive = true;
			isActive = false;
			StartCoroutine(explode());
			hitCount = 0;

			if (!userShip) {
				level.score += droptTable.score;
				// The roll is compared with the rare rate first, then uncommon, then common, so
				// the rates act as rising thresholds. With rates 5 and 20, a roll of 3 drops rare
				// and a roll of 12 drops uncommon. A tier only drops if its first entry is set.
				float randSeed = Random.Range (1, 100);
				level.killCount++;

				if (randSeed <= droptTable.rareDropRate&&level.dropList.rareDrop [0]!=null) {
					Instantiate (level.dropList.rareDrop [Random.Range (0, level.dropList.rareDrop.Length)], transform.position, Quaternion.identity);
				} else if (randSeed <= droptTable.uncommonDropRate&&level.dropList.uncommonDrop [0]!=null) {
					Instantiate (level.dropList.uncommonDrop [Random.Range (0, level.dropList.uncommonDrop.Length)], transform.position, Quaternion.identity);
				} else if( randSeed <= droptTable.commonDropRate&&level.dropList.commonDrop [0]!=null){
					Instantiate (level.dropList.commonDrop [Random.Range (0, level.dropList.commonDrop.Length)], transform.position, Quaternion.identity);
				}
			} else {
				if (level.analytic != null && !deathsent) {
					deathsent = true;
					level.analytic.getDeath (level.deathCount, Globals.lives, level.levelNumber, new Vector2 (transform.position.x, transform.position.y - level.accume));
				}
			}
		}
		else {
			// A hit that does not destroy the ship asks Update to run a new power scan.
			enableScan = true;
		}
	}

	public void notifyScan(){
		responseCount++;
	}

	public void registerActive(int index){
		componentChecklist [index] = true;
	}

	public void turn(float value){
		// Adds value*rSpeed to rMomentum.
		rMomentum +=value*rSpeed;
	}
		
	public void impulse(float value){
		if (explodeActive == false && value != 0) {
			// Input opposite to the current momentum first applies the same damping step as
			// Update, which gives braking on top of the thrust.
			if (-Mathf.Sign (value) != Mathf.Sign (yMomentum)&& yMomentum !=0) {
				float ay = yMomentum*((yMomentum/yMomentum*(float)maneuvering)/(float)weight)/2;
				if(yMomentum>0){
					yMomentum = Mathf.Max(yMomentum-ay*Time.deltaTime*30,0);
				}
				else{
					yMomentum = Mathf.Min(yMomentum-ay*Time.deltaTime*30,0);
				}
			}
			// Thrust is scaled by thrust/(weight/2) and subtracted, so a positive value lowers
			// yMomentum. With thrust 20, weight 10 and dt 1/30, a value of 1 takes 4 off.
			value = value*(float)(thrust / (weight/2));
			yMomentum = yMomentum + value * -1 * Time.deltaTime*30;
			yInputActive = true;
		}

	}

	public void wing(float value){
		if (!explodeActive && value != 0) {
			// Horizontal counterpart of impulse: it brakes against opposing momentum, then applies
			// value*thrust/(weight/2) with a negative sign.
			if (-Mathf.Sign (value) != Mathf.Sign (xMomentum)&& xMomentum !=0) {
				float ax = xMomentum*((xMomentum/xMomentum*(float)maneuvering)/(float)weight)/2;
				if(xMomentum>0){
					xMomentum = Mathf.Max(xMomentum-ax*Time.deltaTime*30,0);
				}
				else{
					xMomentum = Mathf.Min(xMomentum-ax*Time.deltaTime*30,0);
				}
			}
			value = value*(float)(thrust / (weight/2));
			xMomentum = xMomentum + value * -1 * Time.deltaTime*30;
			xInputActive = true;
		}

	}

    public void blink(bool state)
    {
        // Renderers change only in even tenths of a second of blinkTimer: 0.23 s gives floor 2 and
        // changes, 0.35 s gives 3 and does not. blinkState flips on each change.
        if (Mathf.Floor(blinkTimer*10)%2 == 0) { 
            Renderer[] rend;
            rend = gameObject.GetComponentsInChildren<Renderer>();
            foreach (Renderer rend1 in rend)
            {
                rend1.enabled = state;
            }
            blinkState = !blinkState;
        }
    }
		
	private void configureFromFile (string fileContents)
	{

		// The name gets the shipID suffix. If parsing gives no root, a warning is logged and every
		// field keeps its previous value.
		var root = JSON.Parse (fileContents);
		if (root != null) {

			

			name = root ["name"].Value + "_" + shipID;
			gridSize = root ["gridSize"].AsInt;
			gridString = root ["gridString"].Value;
			systemString = root ["systemString"].Value;
			colorString = root ["colorString"].Value;
			mirrorString = root ["mirrorString"].Value;
			rotationString = root ["rotationString"].Value;
			weaponString = root ["weaponString"].Value;
		} else {
			Debug.LogWarning (shipFile+" - missing");
		}
	}


	private void tallyHull(int blockID,bool delete=false)
	{
		// With delete set, the same amounts are subtracted, undoing one earlier tally of this
		// block.
		if (!delete) {
			if (level.blockData.HullBlocks [blockID] == null) {
				Debug.LogWarning ("Hull ID : " + blockID + "called but missing");
			}

			weight += level.blockData.HullBlocks [blockID].weight;
			maneuvering += level.blockData.HullBlocks [blockID].maneuvering;
			power += level.blockData.HullBlocks [blockID].powerCost;
			cpu += level.blockData.HullBlocks [blockID].cpuCopst;
			blockTotal++;
		} else {
			weight -= level.blockData.HullBlocks [blockID].weight;
			maneuvering -= level.blockData.HullBlocks [blockID].maneuvering;
			power -= level.blockData.HullBlocks [blockID].powerCost;
			cpu -= level.blockData.HullBlocks [blockID].cpuCopst;
			blockTotal--;
		}		




	} 

	private void tallyWeapon(int blockID,bool delete=false)
	{
		if(!delete){
		
		// Weapons also add collection range and radar strength. Removing a weapon reverses every
		// one of these totals.
		weaponCount++;
		weight += level.blockData.WeaponBlocks[blockID].weight;
		power += level.blockData.WeaponBlocks[blockID].powerCost;
		cpu += level.blockData.WeaponBlocks[blockID].cpuCost;
		collectionDistance += level.blockData.WeaponBlocks [blockID].collectionRange;
		blockTotal++;
		radar += level.blockData.WeaponBlocks [blockID].radarStr;
		}else {
			weaponCount--;
			weight -= level.blockData.WeaponBlocks[blockID].weight;
			power -= level.blockData.WeaponBlocks[blockID].powerCost;
			cpu -= level.blockData.WeaponBlocks[blockID].cpuCost;
			collectionDistance -= level.blockData.WeaponBlocks [blockID].collectionRange;
			blockTotal--;
			radar -= level.blockData.WeaponBlocks [blockID].radarStr;
		}

	} 

	private void tallySystem(int blockID,bool delete=false)
	{
		if(!delete){
			weight += level.blockData.SystemBlocks[blockID].weight;
			maneuvering += level.blockData.SystemBlocks[blockID].maneuvering;
			// A negative cost means the system supplies that resource: a powerCost of -5 raises
			// powerMax by 5, and a delete lowers it by 5 again.
			if (level.blockData.SystemBlocks[blockID].powerCost > 0) {
				power += level.blockData.SystemBlocks [blockID].powerCost;
			} else {
				powerMax -= level.blockData.SystemBlocks [blockID].powerCost;
			}
			if (level.blockData.SystemBlocks[blockID].cpuCost > 0) {
				cpu += level.blockData.SystemBlocks [blockID].cpuCost;
			} else {
				cpuMax -= level.blockData.SystemBlocks [blockID].cpuCost;
			}

			if (level.blockData.SystemBlocks [blockID].isFitting) {
				fittingCount++;
			}

			capacitor += level.blockData.SystemBlocks[blockID].capacitor;

			thrust += level.blockData.SystemBlocks[blockID].thrust;
			blockTotal++;
		} else {
			weight -= level.blockData.SystemBlocks[blockID].weight;
			maneuvering -= level.blockData.SystemBlocks[blockID].maneuvering;
			if (level.blockData.SystemBlocks[blockID].powerCost > 0) {
				power -= level.blockData.SystemBlocks [blockID].powerCost;
			} else {
				powerMax += level.blockData.SystemBlocks [blockID].powerCost;
			}
			if (level.blockData.SystemBlocks[blockID].cpuCost > 0) {
				cpu -= level.blockData.SystemBlocks [blockID].cpuCost;
			} else {
				cpuMax += level.blockData.SystemBlocks [blockID].cpuCost;
			}

			if (level.blockData.SystemBlocks [blockID].isFitting) {
				fittingCount--;
			}

			capacitor -= level.blockData.SystemBlocks[blockID].capacitor;

			thrust -= level.blockData.SystemBlocks[blockID].thrust;
			blockTotal--;

		}
	} 
}
