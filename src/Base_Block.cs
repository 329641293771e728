/*
 * Handles damage for a block of a ship frame in one of two roles. A block still attached to a
 * parentScript, with activeBlockState false, loses one HP per call of OnSDestroy. Once HP runs out
 * or force is set, and no respawn halt applies, it spawns an Active_Block clone that inherits its
 * motion, look, explosion pools and linked system and weapon. It then settles the ship's radar and
 * bomb bookkeeping and hides itself. An active block, or one with no parent, instead fetches an
 * explosion from a pool and hides, and stopSpawn keeps either of these from happening twice.
 */
using UnityEngine;
using TALLEDEX;
using TALLEDEX.Pool;

public class Base_Block : MonoBehaviour
{
    public int maxHP = 10;
    public int currentHP;
    public int BlockID;
    public float energy = 100;
    
    public bool isShield;
    public GameObject ActiveBlock;
	public GameObject explosion;
    public int shipID;
    public int teamID;

    /// <summary>
    /// Set once this block has spawned its clone or explosion, and by Active_Block on quit;
    /// afterwards OnSDestroy only lowers HP or hides the block.
    /// </summary>
    protected bool stopSpawn = false;
    public bool haltRespawn = false;

    protected GameObject parentObj;
    public shipFrame parentScript;

    public int xPos;
    public int yPos;

    public GameObject frag0;
    public GameObject frag1;
    public GameObject frag2;


	public GameObject explosion2;

    /// <summary>
    /// Selects the branch of OnSDestroy: false for a block fixed in the ship, true for a detached
    /// Active_Block, which sets it in Start.
    /// </summary>
    public bool activeBlockState;
    /// <summary>
    /// Read only in OnSDestroy; while it stays true, hits lower currentHP but never spawn a clone.
    /// </summary>
    protected bool firstRun = true;

    public GameObject linkedSystem;
    public GameObject linkedWeapon;

	/// <summary>
	/// Both explosion pools are handed on to each spawned clone so it can fetch its own explosion
	/// later.
	/// </summary>
	public GameObjectPool smallExplosion;
    
    public GameObjectPool largeExplosion;

    /// <summary>
    /// One ordinary hit: a single HP loss with no forced break.
    /// </summary>
    public virtual void shotHit()
    {
       OnSDestroy(false);
    }
    /// <summary>
    /// force skips the HP test but not the respawn gates, and HP is still lowered by one.
    /// </summary>
    public virtual void OnSDestroy(bool force = false)
    {
        if(!activeBlockState && parentScript != null){                                    //if this is normal, created prefab

            // Example: with currentHP 3, the third call brings it to 0 and, if the gates below are
            // open, breaks the block; HP keeps dropping even while the gates are closed.
            currentHP -= 1;

            // Breaking is blocked until the first run is over, while this block or its ship has
            // stopped spawning, or once the level has ended respawning.
            if(!firstRun && !stopSpawn && !parentScript.stopSpawn && !(parentScript.level.endRespawn)){

                if(currentHP <= 0 || force){
                
                    if(parentScript.userShip){                                          //controlled ship shakes on destruction
                        Camera.main.GetComponent<cameraEffects>().ShakeActivate(0.5f, 0.3f);
                    }

                    // The clone appears at this block's exact position and rotation and takes over
                    // its place in the world.
                    GameObject clone = (GameObject)Instantiate(ActiveBlock, transform.position, transform.rotation);        //spawn clone
                    Active_Block cloneControl = clone.GetComponent<Active_Block>();
                    cloneControl.shipID = this.shipID;

                    cloneControl.smallExplosion = this.smallExplosion;
                    cloneControl.largeExplosion = this.largeExplosion;

                    

                    // Example: a ship moving at (2, 0) gives the clone (2.2, 0), so it drifts
                    // slightly faster than the ship it left.
                    clone.GetComponent<Rigidbody2D>().velocity = (parentScript.GetComponent<Rigidbody2D>().velocity * 1.1f);        //pass object's velocity to clone
                    clone.transform.localScale = this.transform.localScale;


                    clone.GetComponent<Renderer>().material.color = GetComponent<Renderer>().material.color;

                    // The weapon is handled only inside this branch, so a linked weapon without a
                    // linked system is not reparented to the clone.
                    if(linkedSystem != null){                                              //if this broken block had a system attached, pass it as a child object to active block
                    
                        linkedSystem.transform.SetParent(clone.transform);
                        
                        system_block systemControl = linkedSystem.GetComponent<system_block>();                 //set linked systems animator to disconnected
                        if(systemControl.anim != null)
                        {
                            systemControl.anim.SetBool("connected", false);
                        }
                        

                        // Tagging the clone "ar" before its Start runs makes it show its first
                        // child and later use the large explosion pool when it is destroyed.
                        if(systemControl.isExplosive){                                      //change tag for systems with explosions
                            clone.gameObject.tag = "ar";
                        }

                        if(linkedWeapon != null){
                            linkedWeapon.transform.SetParent(clone.transform);
                            weapon_block weaponControl = linkedWeapon.GetComponent<weapon_block>();

                            

                            // Losing the weapon takes its radarStr away from the ship's radar
                            // total.
                            parentScript.radar -= weaponControl.radarStr;

                            if(weaponControl.bomb){ //if detached weapon is a bomb


                                int indexFound;
                                // Bombs are kept in lists indexed by projectileID; a bomb found in
                                // the active list moves to the destroyed list.
                                if((indexFound = parentScript.activeBombs[weaponControl.projectileID].IndexOf(weaponControl)) != -1){
                                    
                                    parentScript.activeBombs[weaponControl.projectileID].RemoveAt(indexFound);
                                    parentScript.destroyedBombs[weaponControl.projectileID].Add(weaponControl);
                                    
                                    
                                    // Each known type lowers both of its counts. Example: with
                                    // plasmaRealBombCount 1 and plasma (0) as currentBomb, the
                                    // count drops to 0 and changeBomb is called. An ID outside 0
                                    // to 3 only moves the bomb between lists.
                                    switch (weaponControl.projectileID){
                                
                                        case 0:
                                            parentScript.plasmaBombCount--;
                                            parentScript.plasmaRealBombCount--;
                                            if(parentScript.currentBomb == weaponControl.projectileID && parentScript.plasmaRealBombCount < 1){
                                                parentScript.changeBomb();
                                            }
                                            break;

                                        case 1:
                                            parentScript.rocketBombCount--;
                                            parentScript.rocketRealBombCount--;
                                            if(parentScript.currentBomb == weaponControl.projectileID && parentScript.rocketRealBombCount < 1){
                                                parentScript.changeBomb();
                                            }
                                            break;

                                        case 2:
                                            parentScript.lazerBombCount--;
                                            parentScript.lazerRealBombCount--;
                                            if(parentScript.currentBomb == weaponControl.projectileID && parentScript.lazerRealBombCount < 1){
                                                parentScript.changeBomb();
                                                Debug.Log("lost bomb");
                                            }
                                            break;

                                        case 3:
                                            parentScript.orbBombCount--;
                                            parentScript.orbRealBombCount--;
                                            if(parentScript.currentBomb == weaponControl.projectileID && parentScript.orbRealBombCount < 1){
                                                parentScript.changeBomb();
                                            }
                                            break;
                                    }
                                }
                                else if((indexFound = parentScript.inactiveBombs[weaponControl.projectileID].IndexOf(weaponControl)) != -1)
                                {
                                    parentScript.inactiveBombs[weaponControl.projectileID].RemoveAt(indexFound);
                                    parentScript.destroyedBombs[weaponControl.projectileID].Add(weaponControl);
                                }
                            }
                            
                        }

                        
                        if(linkedSystem.transform.childCount > 0){
                            linkedSystem.transform.GetChild(0).gameObject.SetActive(false);             //if system has on animation, turn it off
                        }
                    }
                    
                    GameObject exp = smallExplosion.fetch(true);
                    exp.transform.rotation = this.transform.rotation;
                    exp.transform.position = this.transform.position;

                    // Besides hiding, the block is moved far off to x 10000 and stopSpawn is set,
                    // so later hits fail the gate above and spawn nothing more.
                    gameObject.SetActive(false);
                    transform.position = new Vector3(10000, 0, 0);
                    stopSpawn = true;
                }
            }
        }
        //block has been destroyed, this prefab is now the destroyed block
        else if(!stopSpawn){
            // Blocks tagged "ar" use the large pool when one is set; otherwise the small pool is
            // used and its fetch result is checked for null.
            if(tag == "ar" && largeExplosion != null){
                GameObject exp = largeExplosion.fetch(true);
                exp.transform.position = transform.position;
                exp.transform.rotation = transform.rotation;
            }
            else if(smallExplosion != null){
                GameObject exp = smallExplosion.fetch(true);
                if(exp != null){
                    exp.transform.position = transform.position;
                    exp.transform.rotation = transform.rotation;
                }
            }
            gameObject.SetActive(false);
            transform.position = new Vector3(10000, 0, 0);
            stopSpawn = true;
        }
        //deactivate because a clone has spawned
        else{
            gameObject.SetActive(false);
        }
        
    }


}
