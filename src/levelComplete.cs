/*
 * Runs the end-of-level results screen, which stays hidden until activated and then does all its
 * work from Update. On the first active frame it writes the endless timer and groups recovered
 * blocks into counted rows. It then picks a rank from kill share and lives, sets the bonus and
 * total into Globals.Score, and passes the letter rank to rankAwards, which uses giveBlock and
 * rankToInt. After that, the accum counter reveals the labels in a fixed order. A face-button
 * press either skips the reveal or, once accum passes 10, banks the score as credit, saves and
 * loads the next scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/**
 * This script handles the level completion window with on screen labels and event triggers.
 * It pulls in references to all the screen objects, handles text updates based on level
 * state, and handles timed-displays for all screen event text.
 */

public class levelComplete : MonoBehaviour {
    public GameObject ScoreLabel, BonusLabel, RankLabel, TotalLabel;
    /// <summary>
    /// ScoreArea, BonusArea and TotalArea carry the Text components that Update writes into.
    /// RankArea holds one child per grade, indexed from 0 for S to 14 for F.
    /// </summary>
    public GameObject ScoreArea, BonusArea, RankArea, TotalArea;
    public GameObject Proceed;
    public GameObject completeLabel;
    public GameObject failLabel;
    public GameObject BlockCollected;
    public GameObject Money;
    public GameObject ItemRecordTemplate;
    public Transform blockScrollRegion;
    /// <summary>
    /// When true, the first active frame reads endlessTimer from the endlessController on the level
    /// object and writes it out as a clock.
    /// </summary>
    public bool endlessmode = false;
    protected bool loadingStarted = false;
    /// <summary>
    /// Set once a scene load has been requested, so later passes through the proceed branch do not
    /// request another load.
    /// </summary>
    protected bool sceneChangeActive = false;
    private bool dialogOpen = false;
    /// <summary>
    /// While this holds an active object, accum stops advancing and button presses are ignored.
    /// </summary>
    private GameObject currentDialog;
    /// <summary>
    /// Holds the fine-grained grade, such as C+ or A++. This is separate from the single letter
    /// passed to rankAwards.
    /// </summary>
    public string rankText = string.Empty;
    /// <summary>
    /// Selects the per-level S-rank flag and achievement, and drives the level 4 and level 11
    /// checks in rankAwards.
    /// </summary>
    public int levelID = 1;
    /// <summary>
    /// Used as an index into the LevelDictionary items to unlock after a success. A value of -1
    /// skips unlocks and progress achievements, and 10 sends a successful run to the credits.
    /// </summary>
    public int nextLevel = 2;
    /// <summary>
    /// Source of the score, kills, lives, tracked blocks, drop list and player body used by every
    /// tally on this screen.
    /// </summary>
    public sysControl level;
    /// <summary>
    /// Counts frames in steps of 0.05 rather than real time. At 60 frames per second it passes 1
    /// after about a third of a second and 10 after about three and a half seconds.
    /// </summary>
    private float accum;
    /// <summary>
    /// Armed once accum exceeds 1 and disarmed after each handled press, so only one press is acted
    /// on before the next frame re-arms it.
    /// </summary>
    private bool buttonReset;
    /// <summary>
    /// Guards the one-time tally work, so ranks, bonuses, rewards and item rows are all produced on
    /// a single frame.
    /// </summary>
    private bool runOnce = true;

    // Use this for initialization
    private void Start() {
        // Hides the screen as soon as it starts. Unity does not call Update on an inactive object,
        // so the tally waits until other code activates the screen.
        gameObject.SetActive(false);
    }

    // Update is called once per frame
    private void Update() {
        // Seeds the loot-cave counter so that later reads always find a stored value.
        if (!PlayerPrefs.HasKey("lootCaveCount")) {
            PlayerPrefs.SetInt("lootCaveCount", 0);
        }
        // Runs on the first active frame only, because runOnce is cleared further down in the same
        // pass.
        if (endlessmode && runOnce) {
            float endlessDisp = level.gameObject.GetComponent<endlessController>().endlessTimer;
            // Example: a timer of 754.9 floors to 754 seconds, which gives 12 minutes and 0 hours
            // and is written as 00 : 12 : 34. Only the hour and minute parts get a leading zero.
            int endlessSecs = (int)Mathf.Floor(endlessDisp);
            int endlessMin = (int)Mathf.Floor(endlessSecs / 60) % 60;
            int endlessHours = (int)Mathf.Floor(endlessSecs / 3600) % 60;
            // Writes into RankArea child 14, the same child that the game-over branch below
            // activates.
            RankArea.transform.GetChild(14).gameObject.GetComponent<UnityEngine.UI.Text>().text =
                (endlessHours > 9 ? "" + endlessHours : "0" + endlessHours) + " : " +
                (endlessMin % 60 > 9 ? "" + (endlessMin % 60) : "0" + (endlessMin % 60)) + " : " +
                (endlessSecs % 60);
            // Minutes wrap at 60, so any run of a full hour or more counts for all three survival
            // tiers.
            if (endlessMin >= 5 || endlessHours > 0) {
                AchievementManager.BroadcastUnlock(AchievementIndex.SURVIVAL_5);
            }
            if (endlessMin >= 15 || endlessHours > 0) {
                AchievementManager.BroadcastUnlock(AchievementIndex.SURVIVAL_15);
            }
            if (endlessMin >= 30 || endlessHours > 0) {
                AchievementManager.BroadcastUnlock(AchievementIndex.SURVIVAL_30);
            }
        }
        // The score text is rewritten every frame, so later changes to level.score still show.
        ScoreArea.GetComponent<UnityEngine.UI.Text>().text = "" + level.score;

        //Percentage to decimal and penalty for multiple lives
        float killConvert = ((float)level.killCount / level.killTarget * (1 - 0.1f * (3 - (level.lives + 1))) * 100);
        if (level.gameOver)
            killConvert = 0f;
        if (runOnce) {
            // Makes the pointer visible again, since pause.unpauseGame hides it.
            Cursor.visible = true;
            //Build list of items recovered
            List<Vector2> outputList = new List<Vector2>();
            List<int> outputCountList = new List<int>();
            int searchvar = 0;
            for (int i = 0; i < level.blockTrack.Count; i++) {
                Vector2 check = level.blockTrack[i];
                if ((searchvar = outputList.FindIndex(o => o == check)) == -1) {
                    outputList.Add(level.blockTrack[i]);
                    outputCountList.Add(1);
                } else {
                    outputCountList[searchvar] += 1;
                }
            }
            runOnce = false;
            //calculating rank
            string tempRank = "F";
            // Bands are tested from low to high, so each covers its threshold up to the next one.
            // A percentage of 72 fails every test below 70 and lands on B+ with a 1000 bonus. Each
            // branch activates one RankArea child and sets Globals.Score to level.score plus the
            // bonus it displays.
            if (level.gameOver) {
                rankText = "F";
                RankArea.transform.GetChild(14).gameObject.SetActive(true);
                BonusArea.GetComponent<UnityEngine.UI.Text>().text = "0";
                TotalArea.GetComponent<UnityEngine.UI.Text>().text = "" + (0 + level.score);
                Globals.Score = level.score;
                tempRank = "F";
            }
            else if (killConvert < 50f) {
                rankText = "C-";
                RankArea.transform.GetChild(10).gameObject.SetActive(true);
                // Below 50 percent the bonus is 0, yet tempRank is still C, so the C reward block
                // is still granted.
                BonusArea.GetComponent<UnityEngine.UI.Text>().text = "0";
                TotalArea.GetComponent<UnityEngine.UI.Text>().text = "" + (level.score);
                Globals.Score = level.score;
                tempRank = "C";
            }
            else if (killConvert < 55f) {
                rankText = "C";
                RankArea.transform.GetChild(9).gameObject.SetActive(true);
                BonusArea.GetComponent<UnityEngine.UI.Text>().text = "150";
                TotalArea.GetComponent<UnityEngine.UI.Text>().text = "" + (150 + level.score);
                Globals.Score = 150 + level.score;
                tempRank = "C";
            }
            else if (killConvert < 60f) {
                rankText = "C+";
                RankArea.transform.GetChild(8).gameObject.SetActive(true);
                BonusArea.GetComponent<UnityEngine.UI.Text>().text = "150";
                TotalArea.GetComponent<UnityEngine.UI.Text>().text = "" + (150 + level.score);
                Globals.Score = 150 + level.score;
                tempRank = "C";
            }
            else if (killConvert < 65f) {
                rankText = "B-";
                RankArea.transform.GetChild(7).gameObject.SetActive(true);
                BonusArea.GetComponent<UnityEngine.UI.Text>().text = "250";
                TotalArea.GetComponent<UnityEngine.UI.Text>().text = "" + (250 + level.score);
                Globals.Score = 250 + level.score;
                tempRank = "B";
            }
            else if (killConvert < 70f) {
                rankText = "B";
                RankArea.transform.GetChild(6).gameObject.SetActive(true);
                BonusArea.GetComponent<UnityEngine.UI.Text>().text = "500";
                TotalArea.GetComponent<UnityEngine.UI.Text>().text = "" + (500 + level.score);
                Globals.Score = 500 + level.score;
                tempRank = "B";
            }
            else if (killConvert < 75f) {
                rankText = "B+";
                RankArea.transform.GetChild(5).gameObject.SetActive(true);
                BonusArea.GetComponent<UnityEngine.UI.Text>().text = "1000";
                TotalArea.GetComponent<UnityEngine.UI.Text>().text = "" + (1000 + level.score);
                Globals.Score = 1000 + level.score;
                tempRank = "B";
            }
            else if (killConvert < 80f) {
                rankText = "A-";
                RankArea.transform.GetChild(4).gameObject.SetActive(true);
                BonusArea.GetComponent<UnityEngine.UI.Text>().text = "1500";
                TotalArea.GetComponent<UnityEngine.UI.Text>().text = "" + (1500 + level.score);
                Globals.Score = 1500 + level.score;
                tempRank = "A";
            }
            else if (killConvert < 85f) {
                rankText = "A";
                RankArea.transform.GetChild(3).gameObject.SetActive(true);
                BonusArea.GetComponent<UnityEngine.UI.Text>().text = "1750";
                TotalArea.GetComponent<UnityEngine.UI.Text>().text = "" + (1750 + level.score);
                Globals.Score = 1750 + level.score;
                tempRank = "A";
            }
            else if (killConvert < 90f) {
                rankText = "A+";
                RankArea.transform.GetChild(2).gameObject.SetActive(true);
                BonusArea.GetComponent<UnityEngine.UI.Text>().text = "2000";
                TotalArea.GetComponent<UnityEngine.UI.Text>().text = "" + (2000 + level.score);
                Globals.Score = 2000 + level.score;
                tempRank = "A";
            }
            else if (killConvert < 96f) {
                rankText = "A++";
                RankArea.transform.GetChild(1).gameObject.SetActive(true);
                BonusArea.GetComponent<UnityEngine.UI.Text>().text = "2500";
                TotalArea.GetComponent<UnityEngine.UI.Text>().text = "" + (2500 + level.score);
                Globals.Score = 2500 + level.score;
                tempRank = "A";
            }
            else if (killConvert >= 96f) {
                rankText = "S";
                RankArea.transform.GetChild(0).gameObject.SetActive(true);
                BonusArea.GetComponent<UnityEngine.UI.Text>().text = "3000";
                TotalArea.GetComponent<UnityEngine.UI.Text>().text = "" + (3000 + level.score);
                Globals.Score = 3000 + level.score;
                tempRank = "S";
            }
            // Money shows the floored total, which is the same amount the proceed step later adds
            // as credit.
            Money.transform.GetChild(0).GetChild(0).gameObject.GetComponent<Text>().text =
                "" + (Mathf.Floor(Globals.Score));

            // Called once Globals.Score is final, so rewards, unlocks and achievements are granted
            // a single time per results screen.
            rankAwards(tempRank);
            for (int i = 0; i < outputList.Count; i++) {
                Sprite spriteB;
                string nameB;
                // x holds the block category and y its index into blockData. An unknown category
                // falls into the hull case through default, whereas giveBlock ignores unknown
                // categories.
                switch ((int)Mathf.Floor(outputList[i].x)) {
                    default:
                    case 0:
                        //Add hull Piece
                        spriteB = level.blockData.HullBlocks[(int)Mathf.Floor(outputList[i].y)]
                            .GetComponent<SpriteRenderer>().sprite;
                        nameB = level.blockData.HullBlocks[(int)Mathf.Floor(outputList[i].y)].name;
                        break;
                    case 1:
                        //Add system Piece
                        spriteB = level.blockData.SystemBlocks[(int)Mathf.Floor(outputList[i].y)]
                            .GetComponent<SpriteRenderer>().sprite;
                        nameB = level.blockData.SystemBlocks[(int)Mathf.Floor(outputList[i].y)].name;
                        break;
                    case 2:
                        //Add weapon Piece
                        spriteB = level.blockData.WeaponBlocks[(int)Mathf.Floor(outputList[i].y)]
                            .GetComponent<SpriteRenderer>().sprite;
                        nameB = level.blockData.WeaponBlocks[(int)Mathf.Floor(outputList[i].y)].name;
                        break;
                }

                // Each distinct block becomes one row under blockScrollRegion, showing its sprite,
                // its prefab name and a count such as x2.
                GameObject thisIteminstance =
                    Instantiate(ItemRecordTemplate, blockScrollRegion);
                thisIteminstance.GetComponent<itemUIRecord>().BlockImage.sprite = spriteB;
                thisIteminstance.GetComponent<itemUIRecord>().BlockName.text = nameB;
                thisIteminstance.GetComponent<itemUIRecord>().blockCount.text =
                    "x" + outputCountList[i];
            }
        }

        // accum stops while a dialog is showing, which also holds back the reveal sequence and the
        // proceed threshold.
        if (currentDialog == null || !currentDialog.activeInHierarchy) {
            accum += 0.05f;
        }

        //display tally sequences
        delayedDisplay(4, RankLabel);
        // Objects appear in order of their thresholds: score at 2, rank at 4, collected blocks at
        // 6, bonus at 7, total and money at 8, and proceed at 9. The score shows after about 40
        // frames.
        delayedDisplay(4, RankArea);
        delayedDisplay(2, ScoreLabel);
        delayedDisplay(2, ScoreArea);
        delayedDisplay(7, BonusLabel);
        delayedDisplay(7, BonusArea);
        delayedDisplay(8f, TotalLabel);
        delayedDisplay(8f, TotalArea);
        delayedDisplay(6f, BlockCollected);
        delayedDisplay(8f, Money);
        delayedDisplay(9f, Proceed);
        // The complete and fail labels are set again from gameOver on every frame.
        if (level.gameOver) {
            completeLabel.SetActive(false);
            failLabel.SetActive(true);
        } else {
            completeLabel.SetActive(true);
            failLabel.SetActive(false);
        }

        // Changing the scene and saving all to persist
        if (Input.GetButton("A") || Input.GetButton("B") || Input.GetButton("C") || Input.GetButton("S")) {
            // Any of the four face buttons is acted on, but only while buttonReset is armed and no
            // dialog is active.
            if (buttonReset) {
                if (currentDialog == null || !currentDialog.activeInHierarchy) {
                    // Before accum passes 10, a press jumps accum to 9. Every tallied item then
                    // shows and Proceed follows on the next frame. Reaching 10 takes about 20 more
                    // frames, and each armed frame with the button still held pulls accum back to
                    // 9, so the button must be released before the player can proceed.
                    if (accum > 10) {
                        // Banks the floored total as credit and saves before Globals.Score is
                        // zeroed. Because the score is zeroed, any later pass through this branch
                        // adds no further credit.
                        PlayerController playerControl = SaveManager.PlayerController();
                        playerControl.AddCredit(Mathf.Floor(Globals.Score));
                        SaveLoadController save = SaveManager.SaveController();

                        save.Save();
                        Globals.Score = 0;
                        //Saves the result and credits and moves on to the next scene.

                        Time.timeScale = 1f;
                        Time.fixedDeltaTime = 0.02f;
                        if (!sceneChangeActive) {
                            sceneChangeActive = true;
                            // A finish without a game over when nextLevel is 10 goes to the
                            // credits. Every other outcome, including a game over, returns to the
                            // hangar.
                            if (nextLevel == 10 && !level.gameOver) {
                                MasterController.LoadSceneSingle(SceneIndex.CREDITS);

                            } else {
                                MasterController.LoadSceneSingle(SceneIndex.UI_HANGER);
                            }


                        }
                    } else {
                        accum = 9;
                    }
                    // Disarms input and returns, so the re-arm below waits until the next frame.
                    buttonReset = false;
                    return;
                }
            }
        }

        // Arms input only once accum passes 1, so presses during roughly the first 20 frames are
        // ignored.
        if (accum > 1) {
            buttonReset = true;
        }
    }

    /**
     * This function is a utility that manipulates the game object display active (hidden) tag. The active tag for a game object
     * can be changed according to whether the time accumulator (accum) is past the given delay time.
     */
    private void delayedDisplay(float delay, GameObject targetObj) {
        // Only ever activates the object. Nothing in this method hides it again, so once shown it
        // stays visible.
        if (accum > delay) {
            targetObj.SetActive(true);
        }
    }

    /**
     * This is a utility function that handles which rank awards should be given given the player's performance.
     */
    public void rankAwards(string rank) {
        // Share the selected ship
        int shareShips = PlayerPrefs.GetInt("shareShips");
        // With sharing switched on, the selected ship's file name is passed to level.analytic.
        if (shareShips == 1) {
            level.analytic.getShipSelect(PlayerPrefs.GetString("ShipFile"));
        }
        // Reward tiers cascade through rankToInt. An S grants the S, A, B and C items in that
        // order, an A grants the A, B and C items, and an F grants none.
        if (rankToInt(rank) >= rankToInt("S")) {
            giveBlock(level.dropList.SRankItem);
            AchievementIndex checker = AchievementIndex.S_RANK_1;
            bool madeChange = false;
            // A levelID outside 1 to 9 sets no flag and leaves madeChange false, so no achievement
            // follows.
            switch (levelID) {
                case 1:
                    checker = AchievementIndex.S_RANK_1;
                    // Flags are keyed by the current save's meta hash, so each save keeps its own
                    // S-rank record.
                    PlayerPrefs.SetInt(SaveManager.SaveController().current.meta.hash + "_Srank1", 1);
                    madeChange = true;
                    break;
                case 2:
                    checker = AchievementIndex.S_RANK_2;
                    PlayerPrefs.SetInt(SaveManager.SaveController().current.meta.hash + "_Srank2", 1);
                    madeChange = true;
                    break;
                case 3:
                    checker = AchievementIndex.S_RANK_3;
                    PlayerPrefs.SetInt(SaveManager.SaveController().current.meta.hash + "_Srank3", 1);
                    madeChange = true;
                    break;
                case 4:
                    checker = AchievementIndex.S_RANK_4;
                    PlayerPrefs.SetInt(SaveManager.SaveController().current.meta.hash + "_Srank4", 1);
                    madeChange = true;
                    break;
                case 5:
                    checker = AchievementIndex.S_RANK_5;
                    PlayerPrefs.SetInt(SaveManager.SaveController().current.meta.hash + "_Srank5", 1);
                    madeChange = true;
                    break;
                case 6:
                    checker = AchievementIndex.S_RANK_6;
                    PlayerPrefs.SetInt(SaveManager.SaveController().current.meta.hash + "_Srank6", 1);
                    madeChange = true;
                    break;
                case 7:
                    checker = AchievementIndex.S_RANK_7;
                    PlayerPrefs.SetInt(SaveManager.SaveController().current.meta.hash + "_Srank7", 1);
                    madeChange = true;
                    break;
                case 8:
                    checker = AchievementIndex.S_RANK_8;
                    PlayerPrefs.SetInt(SaveManager.SaveController().current.meta.hash + "_Srank8", 1);
                    madeChange = true;
                    break;
                case 9:
                    checker = AchievementIndex.S_RANK_9;
                    PlayerPrefs.SetInt(SaveManager.SaveController().current.meta.hash + "_Srank9", 1);
                    madeChange = true;
                    break;
            }

            // In the tutorial the flag is still stored, but no achievement is broadcast.
            if (madeChange && !TutorialController.IsTutorialActive()) {
                AchievementManager.BroadcastUnlock(checker);
                // Sums the nine per-level flags, each counting as 0 when missing. Only when all
                // nine are set is S_RANK_ALL unlocked.
                int checkUnlockAll = PlayerPrefs.GetInt(SaveManager.SaveController().current.meta.hash + "_Srank1", 0);
                checkUnlockAll += PlayerPrefs.GetInt(SaveManager.SaveController().current.meta.hash + "_Srank2", 0);
                checkUnlockAll += PlayerPrefs.GetInt(SaveManager.SaveController().current.meta.hash + "_Srank3", 0);
                checkUnlockAll += PlayerPrefs.GetInt(SaveManager.SaveController().current.meta.hash + "_Srank4", 0);
                checkUnlockAll += PlayerPrefs.GetInt(SaveManager.SaveController().current.meta.hash + "_Srank5", 0);
                checkUnlockAll += PlayerPrefs.GetInt(SaveManager.SaveController().current.meta.hash + "_Srank6", 0);
                checkUnlockAll += PlayerPrefs.GetInt(SaveManager.SaveController().current.meta.hash + "_Srank7", 0);
                checkUnlockAll += PlayerPrefs.GetInt(SaveManager.SaveController().current.meta.hash + "_Srank8", 0);
                checkUnlockAll += PlayerPrefs.GetInt(SaveManager.SaveController().current.meta.hash + "_Srank9", 0);
                if (checkUnlockAll >= 9) {
                    AchievementManager.BroadcastUnlock(AchievementIndex.S_RANK_ALL);
                }
            }
        }
        if (rankToInt(rank) >= rankToInt("A")) {
            giveBlock(level.dropList.ARankItem);
        }
        if (rankToInt(rank) >= rankToInt("B")) {
            giveBlock(level.dropList.BRankItem);
        }
        if (rankToInt(rank) >= rankToInt("C")) {
            giveBlock(level.dropList.CRankItem);
        }

        PlayerController player = SaveManager.PlayerController();
        LevelDictionary levelDictionary = (LevelDictionary)ItemFactory.Instance.FindDictionary<LevelDictionary>();

        // Unlocks and progress achievements require a real next level and a finish without a game
        // over.
        if (nextLevel != -1 && !level.gameOver) {
            if (!TutorialController.IsTutorialActive()) {
                // Indexes the LevelDictionary items directly with nextLevel, so nextLevel must be
                // a valid index there.
                player.UnlockLevel(levelDictionary.items[nextLevel]);
            }

            // Loot cave counter for the no cave achievement
            if (levelID == 4) {
                int currentCaveCount = PlayerPrefs.GetInt("lootCaveCount", 0);
                PlayerPrefs.SetInt("lootCaveCount", currentCaveCount + 1);
                if (currentCaveCount + 1 >= 4) {
                    AchievementManager.BroadcastUnlock(AchievementIndex.NO_CAVE);
                }
            } else {
                PlayerPrefs.SetInt("lootCaveCount", 0);
            }

            // Award for beating the game
            if (levelID == 11) {
                AchievementManager.BroadcastUnlock(AchievementIndex.LEVEL_CREDITS);
            }

            if (nextLevel == 4) {
                AchievementManager.BroadcastUnlock(AchievementIndex.LEVEL3);
            }
            if (nextLevel == 7) {
                AchievementManager.BroadcastUnlock(AchievementIndex.LEVEL6);
            }
            if (nextLevel == 10) {
                AchievementManager.BroadcastUnlock(AchievementIndex.LEVEL9);
                AchievementManager.BroadcastUnlock(AchievementIndex.MAX_HANGAR);
            }

            // Check for new achievements.
            if (level.playerBody.radar >= 6) {
                AchievementManager.BroadcastUnlock(AchievementIndex.MAX_RADAR);
            }
            if (level.killCount >= level.shipCount && !TutorialController.IsTutorialActive()) {
                AchievementManager.BroadcastUnlock(AchievementIndex.KILL_ALL);
            }
            // Needs wing blocks to make up at least half of blockTotal; with 10 blocks, 5 wing
            // blocks are enough.
            if (level.playerBody.wingCount >= (level.playerBody.blockTotal / 2) &&
                !TutorialController.IsTutorialActive()) {
                Debug.Log("HALF_WING");
                AchievementManager.BroadcastUnlock(AchievementIndex.HALF_WING);
            }
            // NO_GUNS requires at least one bomb weapon and no regular gun across the five weapon
            // types. NO_GUNS2, below, requires neither bombs nor guns.
            if (level.playerBody.lazerBombCount + level.playerBody.plasmaBombCount +
                level.playerBody.rocketBombCount + level.playerBody.orbBombCount +
                level.playerBody.flakBombCount > 0 &&
                level.playerBody.lazerCount + level.playerBody.plasmaCount + level.playerBody.rocketCount +
                level.playerBody.orbCount +
                level.playerBody.flakCount <= 0 && !TutorialController.IsTutorialActive()) {
                AchievementManager.BroadcastUnlock(AchievementIndex.NO_GUNS);
            }
            if (level.playerBody.lazerBombCount + level.playerBody.plasmaBombCount + level.playerBody.rocketBombCount +
                level.playerBody.orbBombCount +
                level.playerBody.flakBombCount <= 0 &&
                level.playerBody.lazerCount + level.playerBody.plasmaCount + level.playerBody.rocketCount +
                level.playerBody.orbCount +
                level.playerBody.flakCount <= 0 && !TutorialController.IsTutorialActive()) {
                AchievementManager.BroadcastUnlock(AchievementIndex.NO_GUNS2);
            }
            // ALL_GUNS requires each of the five weapon types to be present as a gun or a bomb.
            // Unlike its neighbours, it is also granted in the tutorial.
            if (level.playerBody.lazerCount + level.playerBody.lazerBombCount > 0 &&
                level.playerBody.plasmaCount + level.playerBody.plasmaBombCount > 0 &&
                level.playerBody.rocketCount + level.playerBody.rocketBombCount > 0 &&
                level.playerBody.orbCount + level.playerBody.orbBombCount > 0 &&
                level.playerBody.flakCount + level.playerBody.flakBombCount > 0) {
                AchievementManager.BroadcastUnlock(AchievementIndex.ALL_GUNS);
            }
        }
    }

    /**
     * This is a utility function that gives the player a block as a reward.
     * The block dictionary index should be provided.
     */
    public void giveBlock(Vector2 dbIndex) {
        // dbIndex.x picks the dictionary (0 for hull, 1 for system, 2 for equipment) and dbIndex.y
        // picks the item index within it.
        HullDictionary hDictionary =
            (HullDictionary)ItemFactory.Instance.FindDictionary<HullDictionary>();
        SystemDictionary sDictionary =
            (SystemDictionary)ItemFactory.Instance.FindDictionary<SystemDictionary>();
        EquipmentDictionary eDictionary =
            (EquipmentDictionary)ItemFactory.Instance.FindDictionary<EquipmentDictionary>();

        ItemAbstract i = null;
        GameObject prefab = null;
        int j = (int)dbIndex.y;
        switch ((int)dbIndex.x) {
            case 0:
                i = ItemFactory.Instance.Create(hDictionary.items[j]);
                prefab = level.blockData.HullBlocks[j].gameObject;
                break;
            case 1:
                i = ItemFactory.Instance.Create(sDictionary.items[j]);
                prefab = level.blockData.SystemBlocks[j].gameObject;
                break;
            case 2:
                i = ItemFactory.Instance.Create(eDictionary.items[j]);
                prefab = level.blockData.WeaponBlocks[j].gameObject;
                break;
        }
        // Any other category leaves i null, and then nothing is unlocked, stored or notified.
        if (i != null) {
            // Broadcasts the unlock, adds one copy to the inventory through AddMerge, then lets
            // the level show a pickup notice for the same index.
            ItemUnlockSubscription itemSub = new ItemUnlockSubscription(i.data);
            InventoryController inventoryControl = SaveManager.InventoryController();
            EventManager.Broadcast("item.unlock", itemSub);

            inventoryControl.AddMerge(i, 1);
            level.pickupNotify(dbIndex);
        }
    }

    public int rankToInt(string rank) {
        // Maps letter ranks from 5 for S down to 1 for D. F and any other string, including
        // sub-grades such as C+, map to 0.
        int x = 0;
        switch (rank) {
            case "S":
                x = 5;
                break;
            case "A":
                x = 4;
                break;
            case "B":
                x = 3;
                break;
            case "C":
                x = 2;
                break;
            case "D":
                x = 1;
                break;
            case "F":
            default:
                x = 0;
                break;
        }
        return x;
    }
}
