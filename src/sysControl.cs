/*
 * Runs the per-level play state: score, lives, the five-icon lives HUD, player respawns, a boss
 * bonus and the end-of-level freeze. Start pauses time and caches references. The first Update
 * restores normal time and a 0.02 s fixed step. Unless staticimg is set, each Update then copies
 * score and lives to Globals, redraws the life icons, and spawns a ship from shipList when none
 * exists. The level ends when no lives remain, or seven seconds after a registered boss starts
 * exploding. Other objects call register for sequential ids, registerBoss to set the boss, and
 * pickupNotify to record picked-up map positions.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class sysControl : MonoBehaviour
{

    public int score;
    public int killCount;

    public int lives = 3;
    public int killTarget = 30;
    public int levelNumber = 1;
    public bool infiniteLives;
    public bool patternEditor;
    /// <summary>
    /// Added to accume each frame, scaled by frame time.
    /// </summary>
    public float speed = -2.0f;
    public GameObject playerShip;
    public shipFrame playerBody;
    /// <summary>
    /// Seconds the current player ship has been exploding; a respawn is allowed once it passes 2.
    /// </summary>
    private float startTimer;
    /// <summary>
    /// While true and no ship exists, Update spawns one. It starts true so the first frame spawns
    /// the player.
    /// </summary>
    public bool startDelay = true;
    public int shipType;
    public GameObject[] shipList;
    public bool gameOver;

    public cameraEffects mainCam;
    public bool staticimg;

    /// <summary>
    /// Set when the level ends; from then on Globals.Score no longer follows score.
    /// </summary>
    public bool endRespawn;

    public blockLib blockData;
    public dropTable dropList;
    /// <summary>
    /// Map positions of picked-up blocks, in pickup order.
    /// </summary>
    public List<Vector2> blockTrack;

    private bool firstRun = true;

    //UI ELEMENTS
    private Text scoreTextArea;
    /// <summary>
    /// Update indexes entries 0 through 4 of both arrays, so each needs at least five.
    /// </summary>
    public GameObject[] activeLives;
    public GameObject[] inactiveLives;
    public WeaponPanel plasmaTimer;
    public WeaponPanel rocketTimer;
    public WeaponPanel lazerTimer;
    public WeaponPanel orbTimer;
    public WeaponPanel flakTimer;
    public GameObject radarPanel;
    public BombPanel plasmaBombTimer;
    public BombPanel rocketBombTimer;
    public BombPanel lazerBombTimer;
    public BombPanel orbBombTimer;
    public BombPanel flakBombTimer;
    public GameObject levelComp;
    public shipStatus statusMarker;
    public pause pauseMenu;
    public bool pauseRepeat;
    public GameObject itemPickupNotifier;
    public Image lcomp;

    public tracking analytic;

    public float accume = 0;

    private shipFrame boss;
    public bool bossDelay;
    /// <summary>
    /// Seconds since the boss began exploding, counted only after bossDelay is set.
    /// </summary>
    private float bossTimer;

    public int shipCount;
    /// <summary>
    /// Counts every spawn, including the first, and grows even with infiniteLives.
    /// </summary>
    public int deathCount;

    private bool endLevelSent;
    private Vector2 playerShipLast;

    // Use this for initialization
    void Start()
    {
        GameObject playerArea = GameObject.Find("Level");
        dropList = GetComponent<dropTable>();
        analytic = gameObject.GetComponent<tracking>();
        
        score = 0;
        lives = 3;
        Globals.lives = 3;
        // Time stays frozen until the first Update sets the scale back to 1.
        Time.timeScale = 0.0f;

        // Defaults to 0 when unset; used as the index into shipList when spawning.
        shipType = PlayerPrefs.GetInt("ShipType");
                
        if (!staticimg)
        {
            if(!patternEditor) Cursor.visible = false;
        }
        if (!staticimg)
        {
            // Requires a scene object named "scorebox" with a Text component.
            scoreTextArea = GameObject.Find("scorebox").GetComponent<Text>();
            if (playerShip != null)
            {
                playerBody = playerShip.GetComponent<shipFrame>();
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(firstRun)
        {
            Time.timeScale = 1f;
            Time.fixedDeltaTime = 0.02f;
            firstRun = false;
        }

        if(!staticimg)
        {
            if (!endRespawn) Globals.Score = score;
            Globals.lives = lives;
            scoreTextArea.text = "" + score;
            // Values 0 to 4 show that many active icons and fill the rest with inactive ones. For
            // example, 2 activates slots 0 and 1 and shows slots 2 to 4 as inactive. Any other
            // value, including 5 or more and negatives, shows all five as active.
            switch(lives)
            {
                case 0:
                    activeLives[0].SetActive(false);
                    activeLives[1].SetActive(false);
                    activeLives[2].SetActive(false);
                    activeLives[3].SetActive(false);
                    activeLives[4].SetActive(false);
                    inactiveLives[0].SetActive(true);
                    inactiveLives[1].SetActive(true);
                    inactiveLives[2].SetActive(true);
                    inactiveLives[3].SetActive(true);
                    inactiveLives[4].SetActive(true);
                    break;
                case 1:
                    activeLives[0].SetActive(true);
                    activeLives[1].SetActive(false);
                    activeLives[2].SetActive(false);
                    activeLives[3].SetActive(false);
                    activeLives[4].SetActive(false);
                    inactiveLives[0].SetActive(false);
                    inactiveLives[1].SetActive(true);
                    inactiveLives[2].SetActive(true);
                    inactiveLives[3].SetActive(true);
                    inactiveLives[4].SetActive(true);
                    break;
                case 2:
                    activeLives[0].SetActive(true);
                    activeLives[1].SetActive(true);
                    activeLives[2].SetActive(false);
                    activeLives[3].SetActive(false);
                    activeLives[4].SetActive(false);
                    inactiveLives[0].SetActive(false);
                    inactiveLives[1].SetActive(false);
                    inactiveLives[2].SetActive(true);
                    inactiveLives[3].SetActive(true);
                    inactiveLives[4].SetActive(true);
                    break;
                case 3:
                    activeLives[0].SetActive(true);
                    activeLives[1].SetActive(true);
                    activeLives[2].SetActive(true);
                    activeLives[3].SetActive(false);
                    activeLives[4].SetActive(false);
                    inactiveLives[0].SetActive(false);
                    inactiveLives[1].SetActive(false);
                    inactiveLives[2].SetActive(false);
                    inactiveLives[3].SetActive(true);
                    inactiveLives[4].SetActive(true);
                    break;
                case 4:

                    activeLives[0].SetActive(true);
                    activeLives[1].SetActive(true);
                    activeLives[2].SetActive(true);
                    activeLives[3].SetActive(true);
                    activeLives[4].SetActive(false);
                    inactiveLives[0].SetActive(false);
                    inactiveLives[1].SetActive(false);
                    inactiveLives[2].SetActive(false);
                    inactiveLives[3].SetActive(false);
                    inactiveLives[4].SetActive(true);
                     
                    break;
                default:
                   activeLives[0].SetActive(true);
                   activeLives[1].SetActive(true);
                   activeLives[2].SetActive(true);
                   activeLives[3].SetActive(true);
                   activeLives[4].SetActive(true);
                   inactiveLives[0].SetActive(false);
                   inactiveLives[1].SetActive(false);
                   inactiveLives[2].SetActive(false);
                   inactiveLives[3].SetActive(false);
                   inactiveLives[4].SetActive(false);
                    break;

            }
                    if(playerShip==null&&startDelay)
                {
                // Each spawn spends a life. Starting at 3, the first spawn leaves 2 shown. With no
                // lives left, time and physics are frozen and the level-complete panel is shown in
                // game-over state with this controller attached.
                if (lives>=1)
                {
                    deathCount++;
                    if (!infiniteLives) lives--;
                    // Ships appear at (0, -25, 0) using the type read in Start.
                    playerShip = GameObject.Instantiate(shipList[shipType],new Vector3(0,-25,0), Quaternion.identity);
                    playerBody = playerShip.GetComponent<shipFrame>();
                    startDelay = false;
                        statusMarker.setTarget(playerBody);
                }
                else
                {
                        endRespawn = true;
                        Time.timeScale = 0.0f;
                        Time.fixedDeltaTime = 0f;
                        levelComp.SetActive(true);
                        gameOver = true;
                        if (!endLevelSent)
                        {
                            endLevelSent = true;
                        }
                        levelComp.GetComponent<levelComplete>().level = GetComponent<sysControl>();
                }
                }



            // bossDelay ensures the bonus is added only once. The bonus is levelNumber × (lives +
            // 1) × 1000; for example, level 2 with 1 life left adds 4000.
            if (boss != null && boss.explodeActive && !bossDelay)
            {
                bossDelay = true;
                score += levelNumber * (lives+1) * 1000;
                 }
            if(bossDelay)
            {
                bossTimer += Time.deltaTime;
                // Timed in scaled seconds, so the 7 s wait stops while time is frozen.
                if(bossTimer>7f)
                {
                    endRespawn = true;
                    Time.timeScale = 0.0f;
                    Time.fixedDeltaTime = 0f;
                    levelComp.SetActive(true);
                    levelComp.GetComponent<levelComplete>().level = GetComponent<sysControl>();
                }
            }
                accume += speed * Time.deltaTime;

            // After 2 s of explosion, the ship is cleared and startDelay is set so the next frame
            // spawns a replacement.
            if(playerBody.explodeActive)
            {
                startTimer += Time.deltaTime;
                if(startTimer>2)
                {
                    startDelay = true;
                    playerShip = null;
                    startTimer = 0;
                }
            }
        }
    }

    /// <summary>
    /// Returns ids 0, 1, 2 and so on; shipCount equals the number of registrations.
    /// </summary>
    public int register()
    {
        shipCount++;
        return shipCount-1;
    }

    public void registerBoss(GameObject _boss)
    {
        // The boss's explodeActive flag is what triggers the bonus and the end-of-level countdown
        // in Update.
        boss = _boss.GetComponent<shipFrame>();
    }

    public void pickupNotify(GameObject block, Vector2 map)
    {
        // A null block is ignored entirely, and its position is not recorded.
        if(block != null)
        {
            pickupNotification comp = itemPickupNotifier.GetComponent<pickupNotification>();
            timeout clock = itemPickupNotifier.GetComponent<timeout>();
            itemPickupNotifier.SetActive(true);
            // Restarts the notifier's timeout so each pickup gets the full display time.
            clock.reset();
            comp.textArea.text = "Picked up: " + block.name + " block";
            comp.Icon.sprite = block.GetComponent<SpriteRenderer>().sprite;
            blockTrack.Add(map);
        }
    }

    /// <summary>
    /// Records a position without showing any notification.
    /// </summary>
    public void pickupNotify(Vector2 map)
    {
        blockTrack.Add(map);
    }

   
}
