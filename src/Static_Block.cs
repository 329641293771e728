/*
 * A block on a ship's grid that fires its linked weapon, launches bomb patterns, takes hits and
 * breaks off as a loose block. Each frame, Update charges the block's energy from the ship's
 * capacitor. It fires a pooled projectile from parentScript.weapons once both the rate-of-fire
 * timer and the energy allow it and the ship is shooting. Bomb weapons instead start one of three
 * coroutines or spawn a shot directly. Trigger hits and breakAway go through OnSDestroy, which
 * spends HP and, at zero or when forced, replaces the block with an Active_Block that takes over
 * its linked system and weapon. powerTrace walks the ship grid through neighbouring blocks and
 * marks each one it reaches as visited.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Static_Block : Base_Block {
	public string BlockName;
	public float weight = 1f;
	public float cpuCopst = 1f;
	public float powerCost = 1f;
	public float maneuvering;
	public bool isWing;
	bool vFlip = false;
	bool hFlip = false;
	public bool isCore;
	/// <summary>
	/// Direction flags for powerTrace. Start sets all four to true, and powerTrace sets one to
	/// false for good once that neighbour is outside the grid, empty, inactive or not a
	/// Static_Block.
	/// </summary>
	bool uCon;
	bool rCon;
	bool dCon;
	bool lCon;
	public bool runOnce;
	RaycastHit2D[] up, right, down, left;
	float timeAccum = 0f;
	public int componenetIndex = 0;
	public bool isConnected = true;
	bool lastRun = true;
	float refreshRate = 1f;
	public bool isWeapon;
	/// <summary>
	/// Chooses the firing branch in Update and the pool index in parentScript.weapons. The bomb
	/// paths use this value plus 5 as their pool index.
	/// </summary>
	public int projectileID;
	/// <summary>
	/// Seconds since the last non-bomb shot, checked against parentScript.rof. It keeps growing
	/// while the ship is not shooting, so the next trigger can fire at once.
	/// </summary>
	float rofAccum;
	/// <summary>
	/// powerTrace sets this so the recursion does not enter a block twice. This class only ever
	/// sets it to true, so it has to be cleared before a fresh trace.
	/// </summary>
	public bool visited;
	public bool isExplosive;
    /// <summary>
    /// The linked weapon's weapon_block, cached in Start if not already assigned. Update reads
    /// energyCost, bomb, isActiveBomb and projectileID from it.
    /// </summary>
    public weapon_block energyInfo;
    public system_block systemInfo;
    public bool lastPower = true;
	Physics2D ray = new Physics2D();
	
	// Use this for initialization
	void Start () {
		// The block starts attached (OnSDestroy only acts while activeBlockState is false) and at
		// full HP. parentObj comes from transform.parent, so the block must sit under an object
		// that carries a shipFrame.
		activeBlockState = false;
		currentHP = maxHP;
		parentObj = transform.parent.gameObject;
		parentScript = parentObj.GetComponent<shipFrame>();
		// The explosion pools are only looked up when the level is not a static image. OnSDestroy
		// later fetches from smallExplosion.
		if(!parentScript.level.staticimg){
			smallExplosion = GameObject.Find("SmallExplodePool").GetComponent<TALLEDEX.Pool.GameObjectPool>();
			largeExplosion = GameObject.Find("LargeExplodePool").GetComponent<TALLEDEX.Pool.GameObjectPool>();
		}
		// All four directions count as connected until powerTrace finds otherwise.
		uCon = true;
		rCon = true;
		dCon = true;
		lCon = true;
		if(linkedWeapon != null && energyInfo == null){
			energyInfo = linkedWeapon.GetComponent<weapon_block>();
		}
        if (linkedSystem != null && systemInfo == null) {
            systemInfo = linkedSystem.GetComponent<system_block>();
        }
    }
	
	// Update is called once per frame
	void Update () {
		// On the first frame this re-reads the parent and its shipFrame, then clears firstRun.
		// breakAway and OnSDestroy both check firstRun, so a block cannot be knocked loose before
		// Update has run once. Every later frame clears runOnce.
		if (firstRun == true && parentObj != null) {
			parentObj = transform.parent.gameObject;
			parentScript = parentObj.GetComponent<shipFrame>();
			firstRun = false;
		} else {
			runOnce = false;
		}
		
		// Normal fire runs only when the frame is active, not exploding, this is a weapon block
		// with a linked weapon, and the game is not paused. The animator flag is cleared every
		// frame, so it is true only on a frame that fires.
		if(parentScript.activeFrame && !parentScript.explodeActive && isWeapon == true && linkedWeapon != null && Time.timeScale > 0){
			linkedWeapon.GetComponent<Animator>().SetBool("shooting", false);
			// The capacitor is split evenly across all fittings per second. For example, capacitor
			// 10 and fittingCount 4 give 2.5 energy per second, so a weapon with energyCost 5
			// fills in 2 s. The clamp on the next line stops energy from building up past one
			// shot.
			this.energy += ((float)parentScript.capacitor/(float)parentScript.fittingCount)*Time.deltaTime;
			
			this.energy = Mathf.Min(this.energy, energyInfo.energyCost);
			
			rofAccum += Time.deltaTime;
			timeAccum += Time.deltaTime;
			// A shot needs both the timer and a full charge. The energy is spent before the bomb
			// check, but rofAccum is reset only inside the non-bomb branch.
			if(rofAccum >= parentScript.rof && this.energy >= energyInfo.energyCost){
				if(parentScript.shooting){	
					this.energy -= energyInfo.energyCost;
					linkedWeapon.GetComponent<Animator>().SetBool("shooting", true);
					if(!energyInfo.bomb){
						GameObject temp;
						// The shot tag tells player shots from enemy shots.
						string shotTag = "weapon_e";
						if(parentScript.userShip){
							shotTag = "weapon_p";
						}
						// A copy of projectileID so that cases 13 and 14 can step the pool index
						// down without changing the field.
						int weaponIndex = projectileID;
						switch(projectileID){
							// For -1 no projectile is spawned, but the energy is still spent and
							// rofAccum is still reset below.
							case -1:
							
							break;
							
							case 2:
								// The beam length comes from a ray cast along the negative of the
								// ship's up times shootDirection, over up to 71 units, against the
								// Block, Buildings and Shields layers. The ray starts one unit
								// along up times shootDirection and half a unit to the block's
								// left. Hits are checked in array order. The first block from
								// another ship, or the first building when the ship's teamID is
								// not 1, sets the length to the vertical distance between the two.
								// If none qualifies, the length stays 71.
								RaycastHit2D[] blocking = Physics2D.RaycastAll(transform.position - (-(parentObj.transform.up*parentScript.shootDirection) + transform.right*0.5f), -(parentObj.transform.up*parentScript.shootDirection), 71.0f, (1<<LayerMask.NameToLayer("Block") | (1<<LayerMask.NameToLayer("Buildings")) | (1<<LayerMask.NameToLayer("Shields"))));
                                float offsetLazer = 71f;
								for(int i = 0; i < blocking.Length; i++){
									if(blocking[i].collider.gameObject.tag != "Building"){
										Base_Block tempScript = blocking[i].collider.gameObject.GetComponent<Base_Block>();
										if(tempScript != null && tempScript.shipID != shipID){
											offsetLazer = Mathf.Abs(transform.position.y-blocking[i].transform.position.y);
											break;
										}
									}else{
										simpleBuilding tempScript = blocking[i].collider.gameObject.GetComponent<simpleBuilding>();
										if(tempScript != null && parentScript.teamID != 1){
											offsetLazer = Mathf.Abs(transform.position.y-blocking[i].transform.position.y);
											break;
										}
									}
								}
								// The pooled beam is reset to identity rotation and unit scale. It
								// is placed half the beam length from the block, given the length
								// through setParam and parented to the ship so it moves with it.
								// forceScan is called only after all of this is set up.
								if(parentScript){
									temp = parentScript.weapons[2].fetch();
									if(temp){
                                        temp.transform.rotation = Quaternion.identity;
										temp.GetComponent<Renderer>().enabled = true;
										temp.transform.localScale = new Vector3(1.0f, 1.0f, temp.transform.localScale.z);
                                        temp.transform.position = transform.position - ((offsetLazer)/2) * (-(parentObj.transform.up*parentScript.shootDirection));
                                        WeaponShot projectile = temp.GetComponent<WeaponShot>();
                                        projectile.shipID = shipID;
										projectile.direction = parentScript.shootDirection;
										projectile.team = parentScript.teamID;
										projectile.tag = shotTag;
                                        projectile.setParam(offsetLazer);
										temp.transform.SetParent(parentObj.transform);
										projectile.forceScan();
									}
								}
							break;
							
							case 10:
								if(parentScript){
									// Two shots come from the same pool, 0.5 units left and right
									// of the block, with opposite weaveAsc values. Multiplying the
									// y scale by shootDirection flips the sprite to the firing
									// direction.
									temp = parentScript.weapons[projectileID].fetch();
									if(temp){
										temp.transform.localScale = new Vector3(temp.transform.localScale.x, parentScript.shootDirection*temp.transform.localScale.y, temp.transform.localScale.z);
										temp.GetComponent<Renderer>().enabled = true;
										WeaponShot projectile = temp.GetComponent<WeaponShot>();
										temp.transform.position = new Vector2(transform.position.x-0.5f, transform.position.y+(projectile.offset*parentScript.shootDirection));
                                        projectile.shipID = shipID;
										projectile.direction = parentScript.shootDirection;
										projectile.hdirection = (int)transform.localScale.x;
										projectile.team = parentScript.teamID;
										projectile.tag = shotTag;
                                        projectile.weaveAsc = true;
                                        temp = parentScript.weapons[projectileID].fetch();
										temp.transform.localScale = new Vector3(temp.transform.localScale.x, parentScript.shootDirection*temp.transform.localScale.y, temp.transform.localScale.z);
										temp.GetComponent<Renderer>().enabled = true;
										projectile = temp.GetComponent<WeaponShot>();
										temp.transform.position = new Vector2(transform.position.x+0.5f, transform.position.y+(projectile.offset*parentScript.shootDirection));
										projectile.shipID = shipID;
										projectile.direction = parentScript.shootDirection;
										projectile.hdirection = (int)transform.localScale.x;
										projectile.team = parentScript.teamID;
                                        projectile.tag = shotTag;
                                        projectile.weaveAsc = false;
                                    }
								}
							break;
							
							case 11:
								if(parentScript){
									// Three shots come from pool 6, all from one point 0.72 units
									// along the firing direction. They differ only in setParam: 0,
									// 20 and -20. hdirection here also takes the firing direction
									// into account.
									temp = parentScript.weapons[6].fetch();
									if(temp){
										temp.transform.localScale = new Vector3(temp.transform.localScale.x, parentScript.shootDirection, temp.transform.localScale.z);
										temp.GetComponent<Renderer>().enabled = true;
										WeaponShot projectile = temp.GetComponent<WeaponShot>();
										temp.transform.position = new Vector2(transform.position.x, transform.position.y+(0.72f*parentScript.shootDirection));
                                        projectile.shipID = shipID;
										projectile.direction = parentScript.shootDirection;
										projectile.hdirection = (int)transform.localScale.x*projectile.direction;
										projectile.team = parentScript.teamID;
                                        projectile.setParam(0f);
                                        temp = parentScript.weapons[6].fetch();
										temp.transform.localScale = new Vector3(temp.transform.localScale.x, parentScript.shootDirection, temp.transform.localScale.z);
										temp.GetComponent<Renderer>().enabled = true;
										projectile = temp.GetComponent<WeaponShot>();
										temp.transform.position = new Vector2(transform.position.x, transform.position.y+(0.72f*parentScript.shootDirection));
										projectile.shipID = shipID;
										projectile.direction = parentScript.shootDirection;
										projectile.hdirection = (int)transform.localScale.x*projectile.direction;
										projectile.team = parentScript.teamID;
                                        projectile.setParam(20f);
                                        temp = parentScript.weapons[6].fetch();
										temp.transform.localScale = new Vector3(temp.transform.localScale.x, parentScript.shootDirection, temp.transform.localScale.z);
										temp.GetComponent<Renderer>().enabled = true;
										projectile = temp.GetComponent<WeaponShot>();
										temp.transform.position = new Vector2(transform.position.x, transform.position.y+(0.72f*parentScript.shootDirection));
										projectile.shipID = shipID;
										projectile.direction = parentScript.shootDirection;
										projectile.hdirection = (int)transform.localScale.x*projectile.direction;
										projectile.team = parentScript.teamID;
                                        projectile.setParam(-20f);
                                    }
								}
							break;
							
							case 12:
								// The same beam-length search and beam setup as case 2, but drawn
								// from pool 11.
								RaycastHit2D[] blockingtwo = Physics2D.RaycastAll(transform.position - (-(parentObj.transform.up*parentScript.shootDirection) + transform.right*0.5f), -(parentObj.transform.up*parentScript.shootDirection), 71.0f, (1<<LayerMask.NameToLayer("Block") | (1<<LayerMask.NameToLayer("Buildings")) | (1<<LayerMask.NameToLayer("Shields"))));
                                float beamLength = 71f;
                                for (int i = 0; i < blockingtwo.Length; i++) {
                                    if (blockingtwo[i].collider.gameObject.tag != "Building") {
                                        Base_Block tempScript = blockingtwo[i].collider.gameObject.GetComponent<Base_Block>();
                                        if (tempScript != null && tempScript.shipID != shipID) {
											beamLength = Mathf.Abs(transform.position.y-blockingtwo[i].transform.position.y);
											break;
											}
                                    } else {
                                        simpleBuilding tempScript = blockingtwo[i].collider.gameObject.GetComponent<simpleBuilding>();
                                        if(tempScript != null && parentScript.teamID != 1){
											beamLength = Mathf.Abs(transform.position.y-blockingtwo[i].transform.position.y);
											break;
											}
                                    }
                                }
								if(parentScript){
									temp = parentScript.weapons[11].fetch();
									if(temp){
                                        temp.transform.rotation = Quaternion.identity;
										temp.GetComponent<Renderer>().enabled = true;
										temp.transform.localScale = new Vector3(1.0f, 1.0f, temp.transform.localScale.z);
                                        temp.transform.position = transform.position - ((beamLength)/2) * (-(parentObj.transform.up * parentScript.shootDirection));
                                        WeaponShot projectile = temp.GetComponent<WeaponShot>();
                                        projectile.shipID = shipID;
										projectile.direction = parentScript.shootDirection;
										projectile.team = parentScript.teamID;
										projectile.tag = shotTag;
                                        projectile.setParam(beamLength);
										temp.transform.SetParent(parentObj.transform);
										projectile.forceScan();
									}
								}
							break;
							
							case 13:
							case 14:
								// These two IDs use the pool one below their number: 13 uses pool
								// 12 and 14 uses pool 13.
								weaponIndex--;
								if(parentScript){
									temp = parentScript.weapons[weaponIndex].fetch();
									if(temp){
										temp.transform.localScale = new Vector3(temp.transform.localScale.x, parentScript.shootDirection, temp.transform.localScale.z);
										temp.GetComponent<Renderer>().enabled = true;
										WeaponShot projectile = temp.GetComponent<WeaponShot>();
										temp.transform.position = new Vector2(transform.position.x, transform.position.y+(projectile.offset*parentScript.shootDirection));
                                        projectile.shipID = shipID;
										projectile.direction = parentScript.shootDirection;
										projectile.hdirection = (int)transform.localScale.x;
										projectile.team = parentScript.teamID;
                                        projectile.tag = shotTag;
                                    }
								}
							break;
							
							default:
								if(parentScript){
									// A single shot from the pool matching projectileID, offset
									// along y by the projectile's own offset times shootDirection.
									// hdirection is taken from the block's x scale.
									temp = parentScript.weapons[projectileID].fetch();
									if(temp){
										temp.transform.localScale = new Vector3(temp.transform.localScale.x, parentScript.shootDirection, temp.transform.localScale.z);
										temp.GetComponent<Renderer>().enabled = true;
										WeaponShot projectile = temp.GetComponent<WeaponShot>();
										temp.transform.position = new Vector2(transform.position.x, transform.position.y+(projectile.offset*parentScript.shootDirection));
                                        projectile.shipID = shipID;
										projectile.direction = parentScript.shootDirection;
										projectile.hdirection = (int)transform.localScale.x;
										projectile.team = parentScript.teamID;
                                        projectile.tag = shotTag;
                                    }
								}
							break;
						}
						// The rate-of-fire timer restarts only after a non-bomb shot has been
						// handled.
						rofAccum = 0;
					}
				}
			}
		}
		
		// The bomb launch is checked every frame these conditions hold. The kind of pattern is
		// chosen by energyInfo.projectileID, while the pools are indexed by this block's
		// projectileID plus 5. reportBomb runs after the switch, whatever the kind.
		if(parentScript.activeFrame && !parentScript.explodeActive && parentScript.bombing && isWeapon && energyInfo.bomb && energyInfo.isActiveBomb){
			switch(energyInfo.projectileID){
				case 0:
					StartCoroutine("plasmaBomb");
				break;
				
				case 1:
					StartCoroutine("rocketBomb");
				break;
				
				case 2:
					// The laser bomb gets a fixed start point 0.72 units along the firing
					// direction, taken at launch time.
					StartCoroutine("lazerBomb", new Vector2(transform.position.x, transform.position.y+(0.72f*parentScript.shootDirection)));
				break;
				
				case 3:
					if(parentScript){
						GameObject temp = parentScript.weapons[projectileID+5].fetch();
						if(temp){
							// Setting shieldActive makes OnTriggerEnter2D ignore ar, fr and
							// explode hits on this ship's blocks. The shot is parented to the ship
							// and gets setParam(70).
							parentScript.shieldActive = true;
							temp.transform.SetParent(parentObj.transform);
							temp.transform.localScale = new Vector3(temp.transform.localScale.x, parentScript.shootDirection, temp.transform.localScale.z);
							temp.GetComponent<Renderer>().enabled = true;
							WeaponShot projectile = temp.GetComponent<WeaponShot>();
							temp.transform.position = new Vector2(transform.position.x, transform.position.y+(0.72f*parentScript.shootDirection));
							projectile.shipID = shipID;
							projectile.direction = parentScript.shootDirection;
							projectile.hdirection = (int)transform.localScale.x*projectile.direction;
							projectile.team = parentScript.teamID;
							projectile.setParam(70f);
						}
					}
				break;
				
				case 4:
					if(parentScript){
						// One shot from the bomb pool, with no setParam call.
						GameObject temp = parentScript.weapons[projectileID+5].fetch();
						if(temp){
							temp.transform.localScale = new Vector3(temp.transform.localScale.x, parentScript.shootDirection, temp.transform.localScale.z);
							temp.GetComponent<Renderer>().enabled = true;
							WeaponShot projectile = temp.GetComponent<WeaponShot>();
							temp.transform.position = new Vector2(transform.position.x, transform.position.y+(0.72f*parentScript.shootDirection));
							projectile.shipID = shipID;
							projectile.direction = parentScript.shootDirection;
							projectile.hdirection = (int)transform.localScale.x*projectile.direction;
							projectile.team = parentScript.teamID;
						}
					}
				break;
			}
			parentScript.reportBomb();
		}
        // The system's move effect runs only on frames with x or y input active.
        if (systemInfo != null && systemInfo.hasMoveEffect) {
            if (parentScript.xInputActive || parentScript.yInputActive) {
                systemInfo.doMoveEffect();
            }
        }
	}
	
	/// <summary>
	/// A 0.15 s delay, then one object from the bomb pool placed at the stored x with y at 0. After
	/// a further 0.4 s comes a loop where rotation counts strikes: 32 strikes, 0.15 s apart, so
	/// about 4.8 s. Each strike uses the x taken at launch, so the strikes do not follow the ship.
	/// </summary>
	IEnumerator lazerBomb(Vector2 pos){
		float rotation = 0f;
		yield return new WaitForSeconds(0.15f);
		if(parentScript){
			GameObject temp = parentScript.weapons[projectileID+5].fetch();
			if(temp){
				temp.transform.position = new Vector2(pos.x, 0f);
			}
		}
		yield return new WaitForSeconds(0.4f);
		while(rotation < 32){
			// Integer Random.Range leaves out its upper bound, so each strike lands between 11
			// units left and 10 units right of the stored x.
			int set = Random.Range(-11, 11);
			RaycastHit2D shieldHit = Physics2D.Raycast(new Vector3(pos.x+set, -35f, 0f), transform.up*-parentScript.shootDirection, -195f, (1<<LayerMask.NameToLayer("Shields")));
			// A shield hit shortens the strike to its distance from the stored y, minus 5. With no
			// shield the strike uses 1000, which is then capped at 191.
			float limiter = 0f;
			if(shieldHit){
				limiter = Mathf.Abs(pos.y - shieldHit.transform.position.y)-5f;
			}else{
				limiter = 1000f;
			}
			if(parentScript){
				GameObject temp = parentScript.weapons[projectileID].fetch();
				if(temp){
					temp.transform.rotation = transform.localRotation;
					temp.GetComponent<Renderer>().enabled = true;
					temp.transform.localScale = new Vector3(1f, parentScript.shootDirection, temp.transform.localScale.z);
					WeaponShot projectile = temp.GetComponent<WeaponShot>();
					projectile.setParam(Mathf.Min(limiter, 191f));
					// The strike is centred from y = -35 by 0.72 plus half its length. For
					// example, an uncapped 191-unit strike with shootDirection 1 is centred at y =
					// -35 + 96.22 = 61.22.
					temp.transform.position = new Vector2(pos.x+set, -35f+(0.72f+(Mathf.Min(limiter, 191f)/2f))*parentScript.shootDirection);
					projectile.shipID = shipID;
					projectile.direction = parentScript.shootDirection;
					projectile.team = parentScript.teamID;
				}
			}
			rotation++;
			yield return new WaitForSeconds(0.15f);
		}	
	}
	
	/// <summary>
	/// rotation runs from 0 to 3230 in steps of 10, so there are 324 rounds, each firing two shots
	/// with parameters rotation and rotation + 180. A 0.002 s WaitForSeconds resumes on a later
	/// frame, so in practice this is about one round per frame. Every round reads the block's
	/// current position.
	/// </summary>
	IEnumerator plasmaBomb(){
		float rotation = 0f;
		while(rotation < 3240){
			if(parentScript){
				GameObject temp = parentScript.weapons[projectileID+5].fetch();
				if(temp){
					temp.transform.localScale = new Vector3(temp.transform.localScale.x, parentScript.shootDirection, temp.transform.localScale.z);
					temp.GetComponent<Renderer>().enabled = true;
					WeaponShot projectile = temp.GetComponent<WeaponShot>();
					temp.transform.position = new Vector2(transform.position.x, transform.position.y+(0.72f*parentScript.shootDirection));
					projectile.shipID = shipID;
					projectile.direction = parentScript.shootDirection;
					projectile.hdirection = (int)transform.localScale.x*projectile.direction;
					projectile.team = parentScript.teamID;
					projectile.setParam(rotation);
				}
				temp = parentScript.weapons[projectileID+5].fetch();
				if(temp){
					temp.transform.localScale = new Vector3(temp.transform.localScale.x, parentScript.shootDirection, temp.transform.localScale.z);
					temp.GetComponent<Renderer>().enabled = true;
					WeaponShot projectile = temp.GetComponent<WeaponShot>();
					temp.transform.position = new Vector2(transform.position.x, transform.position.y+(0.72f*parentScript.shootDirection));
					projectile.shipID = shipID;
					projectile.direction = parentScript.shootDirection;
					projectile.hdirection = (int)transform.localScale.x*projectile.direction;
                    projectile.team = parentScript.teamID;
                    projectile.setParam(rotation+180f);
                }
			}
			rotation+=10f;
			yield return new WaitForSeconds(0.002f);
		}
	}
	
	/// <summary>
	/// 30 rounds, 0.1 s apart, each firing four shots from the block's current position with
	/// parameters 0, 90, 180 and 270.
	/// </summary>
	IEnumerator rocketBomb(){
		float rotation = 0f;
		while(rotation < 30){
			if(parentScript){
				GameObject temp = parentScript.weapons[projectileID+5].fetch();
				if(temp){
					temp.transform.localScale = new Vector3(temp.transform.localScale.x, parentScript.shootDirection, temp.transform.localScale.z);
					temp.GetComponent<Renderer>().enabled = true;
					WeaponShot projectile = temp.GetComponent<WeaponShot>();
					temp.transform.position = new Vector2(transform.position.x, transform.position.y+(0.72f*parentScript.shootDirection));
					projectile.shipID = shipID;
					projectile.direction = parentScript.shootDirection;
					projectile.hdirection = (int)transform.localScale.x*projectile.direction;
					projectile.team = parentScript.teamID;
                    projectile.setParam(0f);
                }
				temp = parentScript.weapons[projectileID+5].fetch();
				if(temp){
					temp.transform.localScale = new Vector3(temp.transform.localScale.x, parentScript.shootDirection, temp.transform.localScale.z);
					temp.GetComponent<Renderer>().enabled = true;
					WeaponShot projectile = temp.GetComponent<WeaponShot>();
					temp.transform.position = new Vector2(transform.position.x, transform.position.y+(0.72f*parentScript.shootDirection));
					projectile.shipID = shipID;
					projectile.direction = parentScript.shootDirection;
					projectile.hdirection = (int)transform.localScale.x*projectile.direction;
					projectile.team = parentScript.teamID;
                    projectile.setParam(90f);
                }
				temp = parentScript.weapons[projectileID+5].fetch();
				if(temp){
					temp.transform.localScale = new Vector3(temp.transform.localScale.x, parentScript.shootDirection, temp.transform.localScale.z);
					temp.GetComponent<Renderer>().enabled = true;
					WeaponShot projectile = temp.GetComponent<WeaponShot>();
					temp.transform.position = new Vector2(transform.position.x, transform.position.y+(0.72f*parentScript.shootDirection));
					projectile.shipID = shipID;
					projectile.direction = parentScript.shootDirection;
					projectile.hdirection = (int)transform.localScale.x*projectile.direction;
					projectile.team = parentScript.teamID;
                    projectile.setParam(180f);
                }
				temp = parentScript.weapons[projectileID+5].fetch();
				if(temp){
					temp.transform.localScale = new Vector3(temp.transform.localScale.x, parentScript.shootDirection, temp.transform.localScale.z);
					temp.GetComponent<Renderer>().enabled = true;
					WeaponShot projectile = temp.GetComponent<WeaponShot>();
					temp.transform.position = new Vector2(transform.position.x, transform.position.y+(0.72f*parentScript.shootDirection));
					projectile.shipID = shipID;
					projectile.direction = parentScript.shootDirection;
					projectile.hdirection = (int)transform.localScale.x*projectile.direction;
					projectile.team = parentScript.teamID;
                    projectile.setParam(270f);
                }
			}
			rotation++;
			yield return new WaitForSeconds(0.1f);
		}
	}
	
	/// <summary>
	/// Forces the block loose whatever its HP, but does nothing until Update has cleared firstRun.
	/// OnSDestroy checks that flag again.
	/// </summary>
	public void breakAway(){
		if(!firstRun){
			OnSDestroy(true);
		}
	}
	
	public void OnTriggerEnter2D(Collider2D col){
			
        // While the ship is blinking, every hit is ignored.
        if (!parentScript.blinking) {
            if (col && col.gameObject && col != null && (col.gameObject != null)) {
                // ar, fr and explode hits cost this block one HP unless the ship's shield is
                // active. If the other object is itself a Base_Block, such as a loose block tagged
                // ar, it also takes a hit. That is why an explosive system's loose block, tagged
                // ar in OnSDestroy, damages whatever it touches.
                if (col.gameObject.tag == "ar" || col.gameObject.tag == "fr" || col.gameObject.tag == "explode") {

                    if (parentScript == null || parentScript.blinking == false) {
                        if (parentScript.shieldActive == false) {
                            if (col.gameObject.tag != "explode") {
                                Base_Block tempScript;
                                if (tempScript = col.gameObject.GetComponent<Base_Block>()) {
                                    col.gameObject.GetComponent<Base_Block>().OnSDestroy();
                                    OnSDestroy();
                                } else {
                                    OnSDestroy();
                                }
                            } else {
                                OnSDestroy();
                            }
                        }
                    }

                }

                // An s-tagged Base_Block damages this block only when it belongs to another ship
                // and neither ship is blinking. The other block takes its own hit through its own
                // trigger. If either block has no shipFrame, this block takes a hit and the
                // handler returns.
                if (col.gameObject != null && col.gameObject.tag == "s") {
                    Base_Block tempScript;
                    if (tempScript = col.gameObject.GetComponent<Base_Block>()) {
                        if (tempScript != null) {
                            if (parentScript == null || tempScript.parentScript == null) {
                                OnSDestroy();
                                return;
                            }
                        }
                        if (tempScript.shipID != shipID && tempScript.parentScript != null && tempScript.parentScript.blinking == false && parentScript.blinking == false) {
                            OnSDestroy();
                        }
                    }
                }
            }
        }
	}
	
	public void OnApplicationQuit() {
		// After this, OnSDestroy still spends HP but never spawns a loose block.
		stopSpawn = true;
	}
	
	/// <summary>
	/// A depth-first flood fill over parentScript.blocks, indexed [x][y] and bounded by gridSize.
	/// It marks every Static_Block reachable through connected neighbours as visited. The return
	/// value is always false, so callers read the result from the visited flags. Recursion depth
	/// can reach the number of blocks in the trace.
	/// </summary>
	public bool powerTrace(){
		this.visited = true;
		Static_Block next;
		// The four direction checks follow one pattern. If the neighbour is inside the grid,
		// present, active and a Static_Block, recurse unless it is already visited. Otherwise,
		// clear that direction's flag so later traces skip it. For example, a block at (0,0)
		// always loses dCon and lCon.
		if(uCon){
			if(yPos+1 < parentScript.gridSize && parentScript.blocks[xPos][yPos+1] && parentScript.blocks[xPos][yPos+1].activeInHierarchy){
				if((next = parentScript.blocks[xPos][yPos+1].GetComponent<Static_Block>())){
					if(!next.visited){
						next.powerTrace();
					}
				}else{
					uCon = false;
				}					
				next =  null;
			}else{
				uCon = false;
			}
		}
		
		if(rCon){
			if(xPos+1 < parentScript.gridSize && parentScript.blocks[xPos+1][yPos] && parentScript.blocks[xPos+1][yPos].activeInHierarchy){
				if((next = parentScript.blocks[xPos+1][yPos].GetComponent<Static_Block>())){
					if(!next.visited){
						next.powerTrace();
					}
				}else{
					rCon = false;
				}					
				next =  null;
			}else{
				rCon = false;
			}
		}
		
		if(dCon){
			if(yPos-1 >= 0 && parentScript.blocks[xPos][yPos-1] && parentScript.blocks[xPos][yPos-1].activeInHierarchy){
				if((next = parentScript.blocks[xPos][yPos-1].GetComponent<Static_Block>())){
					if(!next.visited){
						next.powerTrace();
					}
				}else{
					dCon = false;
				}					
				next =  null;
			}else{
				dCon = false;
			}
		}
		
		if(lCon){
			if(xPos-1 >= 0 && parentScript.blocks[xPos-1][yPos] && parentScript.blocks[xPos-1][yPos].activeInHierarchy){
				if((next = parentScript.blocks[xPos-1][yPos].GetComponent<Static_Block>())){
					if(!next.visited){
						next.powerTrace();
					}
				}else{
					lCon = false;
				}					
				next =  null;
			}else{
				lCon = false;
			}
		}
		
		return false;
	}
	
	// Attempts to spawn dynamic block
	public override void OnSDestroy(bool force = false){
		// Only attached blocks react. Each call costs one HP even when spawning is blocked. For
		// example, with maxHP 2 the first hit leaves 1 HP and the second reaches 0 and spawns. A
		// forced call spawns at any HP but still spends one.
		if(!activeBlockState){
			currentHP--;
			// Spawning waits until the first Update has passed, and is blocked by this block's own
			// stopSpawn, the ship's stopSpawn or the level's endRespawn.
			if(!firstRun && !stopSpawn && !parentScript.stopSpawn && !parentScript.level.endRespawn){
				if(currentHP <= 0 || force == true){
					if(parentScript.userShip){
						Camera.main.GetComponent<cameraEffects>().ShakeActivate(.5f, 0.3f);
					}
					// The loose block keeps this block's shipID, explosion pools, scale (including
					// any flip) and colour. It starts at 1.1 times the ship's velocity.
					GameObject looseBlock = (GameObject)Instantiate(ActiveBlock, transform.position, transform.rotation);
					Active_Block script = looseBlock.GetComponent<Active_Block>();
					script.shipID = shipID;
					script.smallExplosion = smallExplosion;
					script.largeExplosion = largeExplosion;
					looseBlock.GetComponent<Rigidbody2D>().velocity = parentScript.GetComponent<Rigidbody2D>().velocity*1.1f;
					looseBlock.transform.localScale = transform.localScale;
					looseBlock.GetComponent<Renderer>().material.color = this.GetComponent<Renderer>().material.color;
					// The linked system moves onto the loose block and its animator is told it is
					// no longer connected. The linked weapon is moved only inside this branch, so
					// a weapon without a linked system stays where it is.
					if(linkedSystem != null){
						linkedSystem.transform.SetParent(looseBlock.transform);
						system_block system = linkedSystem.GetComponent<system_block>();
						if(system.anim != null){
							system.anim.SetBool("connected", false);
						}
						if(system.isExplosive){
							looseBlock.tag = "ar";
						}
						if(linkedWeapon != null){
							linkedWeapon.transform.SetParent(looseBlock.transform);
							weapon_block weapon = linkedWeapon.GetComponent<weapon_block>();
							// The weapon's radar strength is taken off the ship.
							parentScript.radar -= weapon.radarStr;
							// A bomb weapon moves from its type's activeBombs list, or failing
							// that its inactiveBombs list, into destroyedBombs. Only the active
							// case lowers both counters for types 0 to 3. It calls changeBomb when
							// the current bomb type has no real bombs left.
							if(weapon.bomb){
								int index;
								if((index = parentScript.activeBombs[weapon.projectileID].IndexOf(weapon)) != -1){
									parentScript.activeBombs[weapon.projectileID].RemoveAt(index);
									parentScript.destroyedBombs[weapon.projectileID].Add(weapon);
									switch(weapon.projectileID){
										case 0:
											parentScript.plasmaBombCount--;
											parentScript.plasmaRealBombCount--;
											if(parentScript.currentBomb == weapon.projectileID && parentScript.plasmaRealBombCount < 1){
												parentScript.changeBomb();
											}
										break;
										case 1:
											parentScript.rocketBombCount--;
											parentScript.rocketRealBombCount--;
											if(parentScript.currentBomb == weapon.projectileID && parentScript.rocketRealBombCount < 1){
												parentScript.changeBomb();
											}
										break;
										case 2:
											parentScript.lazerBombCount--;
											parentScript.lazerRealBombCount--;
											if(parentScript.currentBomb == weapon.projectileID && parentScript.lazerRealBombCount < 1){
												parentScript.changeBomb();
											}
										break;
										case 3:
											parentScript.orbBombCount--;
											parentScript.orbRealBombCount--;
											if(parentScript.currentBomb == weapon.projectileID && parentScript.orbRealBombCount < 1){
												parentScript.changeBomb();
											}
										break;
									}
								}else{
									if((index = parentScript.inactiveBombs[weapon.projectileID].IndexOf(weapon)) != -1){
										parentScript.inactiveBombs[weapon.projectileID].RemoveAt(index);
										parentScript.destroyedBombs[weapon.projectileID].Add(weapon);
									}
								}
							}
						}
						if(linkedSystem.transform.childCount > 0){
							// The system's first child is hidden once the block breaks off.
							linkedSystem.transform.GetChild(0).gameObject.SetActive(false);
						}
					}
					
					// An explosion is fetched from the pool and placed on the block. If the level
					// was a static image, the pool was not looked up in Start.
					GameObject explode = smallExplosion.fetch();
					explode.transform.rotation = transform.rotation;
					explode.transform.position = transform.position;
					
					parentScript.hitNotify();
				
					// The block is deactivated and moved far away rather than destroyed. stopSpawn
					// makes sure it can never spawn a second loose block.
					this.gameObject.SetActive(false);
					this.transform.position = new Vector3(10000.0f, 0f, 0f);
					stopSpawn = true;
					
				}
			}
		}
	}
}
