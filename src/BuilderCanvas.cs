/*
 * Edits a ship design on a square grid of cell objects and keeps its text form, totals and
 * warnings in step. On the first Update it reads the ship file named in PlayerPrefs, takes six
 * comma-separated per-cell strings from it, builds the grid with setCanvas and fills the cells
 * with load. Zooming and resizing turn the grid back into those strings, through toString or the
 * upscale/downscale helpers, then destroy it with clearCanvas and rebuild it the same way. Every
 * frame Update redraws the totals kept in the public stat fields, runs the loose-block flood fill
 * when runScan is set, and shows the matching warning or ready notice. Undo replays stored
 * editorAction records through the cells, and the exit methods pick a scene from a PlayerPrefs
 * navigation flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Owns the grid array, the per-cell string form of the design and the running totals. Cells are
/// reached through gridValues, and every rebuild replaces all of them, so any reference to an old
/// cell object becomes stale after a zoom, resize or load.
/// </summary>
public class builderCanvas : MonoBehaviour
{
    public SimpleCheckBox facingCheck;
    public SimpleCheckBox gridCheck;

    /// <summary>
    /// Both guide flags are passed together to every cell's updateGuides, so toggling one re-sends
    /// the current value of the other too.
    /// </summary>
    public bool showFacing = true;
    public bool showGrid = true;

    /// <summary>
    /// Number of core blocks. checkCPUConnections only floods from coreList when this is above
    /// zero, and Update shows the missing-CPU notice when it is below one. setCanvas resets it to
    /// 0.
    /// </summary>
    public int cpuCount = 0;

    /// <summary>
    /// Set by checkCPUConnections when at least one occupied cell cannot be reached from any core.
    /// Update reads it to show the loose-parts notice.
    /// </summary>
    public bool looseFlag = false;

    /// <summary>
    /// Seed cells for the connectivity flood fill. setCanvas replaces the list with an empty one on
    /// every rebuild.
    /// </summary>
    public List<builderCell> coreList;

    /// <summary>
    /// Breadth-first work queue shared by checkCPUConnections and scanning. It is empty again after
    /// each scan because scanning runs until no cells remain in it.
    /// </summary>
    public Queue<builderCell> scanningQueue;

    /// <summary>
    /// Recomputed from scratch every frame in Update: it is true if any of the five checks fails.
    /// The ready notice is shown only when it is false.
    /// </summary>
    public bool errorState = true;

    public GameObject cpuMissingNotice;
    public GameObject readyNotice;
    public GameObject cpuNotice;
    public GameObject powerNotice;
    public GameObject looseNotice;
    public GameObject thrustNotice;

    /// <summary>
    /// One-shot request for a connectivity scan. Update clears it before scanning, setCanvas clears
    /// it on rebuild, and resizeCanvas sets it after changing the size.
    /// </summary>
    public bool runScan = true;

    public blockButton currentButton;

    public GameObject exitConfirm;
    public GameObject noFitting;
    public GameObject noHull;

    /// <summary>
    /// Undo and redo history. resizeCanvas and newDesign replace both stacks, because the stored
    /// cell coordinates would not match a grid of a different size.
    /// </summary>
    public Stack<editorAction> undoQueue;
    public Stack<editorAction> redoQueue;

    /// <summary>
    /// The starting value only sizes the first grid built in Update. load then rebuilds the grid
    /// with the size stored in the file, and downscaleData, upscaleData and setCanvas overwrite the
    /// value afterwards.
    /// </summary>
    public int gridSize = 32;
    public GameObject cell;
    /// <summary>
    /// Side length of one cell. setCanvas computes it as the smaller of the initial width and
    /// height, times gridScale, divided by gridSize.
    /// </summary>
    private float cellSize;
    private float lineH;
    private float lineW;
    /// <summary>
    /// Jagged array of cell objects, indexed [ypos][xpos] of each cell's builderCell. clearCanvas
    /// sets it to null, so any method that indexes it must run after setCanvas.
    /// </summary>
    private GameObject[][] gridValues;

    /// <summary>
    /// Active editing tool. In the shown code 'h' places hull, 's' places systems, 'w' places
    /// equipment, 'e' erases and ' ' means none. 'p' appears only as a recorded action type in
    /// undoAction.
    /// </summary>
    public char currentTool;
    public int currentValue;
    public Sprite emptyCell;
    public Color currentColor;
    public Dropdown shipSize;

    public GameObject hullTool;
    public GameObject systemTool;
    public GameObject weaponTool;
    public GameObject[] toolWindows;

    public GameObject fileWindow;

    public GameObject newWindow;

    public Text hexText;

    public Image colorBox;
    /// <summary>
    /// Quarter turns from 0 to 3. The preview icon is rotated by -90 degrees per step, so a value
    /// of 1 turns it 90 degrees clockwise on screen.
    /// </summary>
    public int rotationValue = 0;
    /// <summary>
    /// Flip mode from 0 to 3. 0 is none, 1 mirrors horizontally, 2 mirrors vertically and 3 does
    /// both. See the preview switch in Update.
    /// </summary>
    public int flipValue = 0;

    /// <summary>
    /// Six parallel strings, each holding one entry per cell followed by a comma, in
    /// gridValues[i][j] order with i as the outer loop. The entry at position k of each string
    /// belongs to the same cell, and load relies on that alignment.
    /// </summary>
    public string gridString = "";
    public string rotationString = "";
    public string colorString = "";
    public string systemString = "";
    public string weaponString = "";
    public string mirrorString = "";

    /// <summary>
    /// Checked by exitCheck and shopCheck to decide whether to show the confirmation window.
    /// updateFile clears it after writing.
    /// </summary>
    public bool hasChanged = false;

    public blockLib blockData;

    public Dropdown HullList;
    public Dropdown SystemList;
    public Dropdown WeaponList;

    public blockSelect.blockType context;

    public blockSelect blockButtons;

    public bool saved = true;

    /// <summary>
    /// Zoom factor. zoomIn doubles it and zoomOut halves it, and setCanvas multiplies the initial
    /// size by it when it computes cell size and placement.
    /// </summary>
    private float gridScale = 1.0f;

    /// <summary>
    /// Per-block counters, one entry for each block in the matching blockData library. Start
    /// allocates them, and the zoom, resize and setCanvas paths zero them.
    /// </summary>
    public int[] hullButtonTrack;
    public int[] systemButtonTrack;
    public int[] equipButtonTrack;

    public string fileString;

    /// <summary>
    /// Running totals for the whole design. setCanvas zeroes them on every rebuild, and Update
    /// copies them to the shipInfo texts every frame.
    /// </summary>
    public float Weight = 0;
    public float Maneuvering = 0;
    public int CPU = 0;
    public int power = 0;
    public int CPUMax = 0;
    public int powerMax = 0;
    public float capacitor = 0;
    public int thrust = 0;
    public int energy = 0;
    public int blockTotal = 0;

    public HullBlockData hullInfo;
    public SystemBlockData systemInfo;
    public WeaponBlockData weaponInfo;
    public ShipData shipInfo;

    public blockButton[] hullButtons;
    public blockButton[] systemButtons;
    public blockButton[] equipButtons;

    /// <summary>
    /// Size and position of this RectTransform, captured once on the first Update after a forced
    /// canvas layout. Cell sizing and the zoom sizes are derived from these values.
    /// </summary>
    public float initysize;
    public float initxsize;
    public float initposx;
    public float initposy;
    public bool showShieldText;
    public bool showRadarText;
    public string shipName = "Player Ship";

    public float canvasScale = 1f;

    /// <summary>
    /// Guards the one-time load in Update. It is set only after the file is parsed and the grid is
    /// built.
    /// </summary>
    private bool hasRun = false;

    /// <summary>
    /// PlayerPrefs key recording which screen exit() should return to. exitCheck writes the
    /// player-shop value and shopCheck writes the station-shop value.
    /// </summary>
    private const string kShopNavState = "ShopNavState";
    private const int kShopNavStatePlayerShop = 0;
    private const int kShopNavStateStationShop = 1;

    /// <summary>
    /// Doubles the zoom while keeping the design. The grid is turned into text and parsed back
    /// before clearCanvas runs, because toString reads the live cell objects that clearCanvas
    /// destroys.
    /// </summary>
    public void zoomIn()
    {
        for (int i = 0; i < hullButtonTrack.Length; i++)
        {
            hullButtonTrack[i] = 0;
        }
        for (int j = 0; j < systemButtonTrack.Length; j++)
        {
            systemButtonTrack[j] = 0;
        }
        for (int k = 0; k < equipButtonTrack.Length; k++)
        {
            equipButtonTrack[k] = 0;
        }
        // For example, 1 becomes 2, so a 600 by 400 starting rect is set to 1200 by 800 below.
        gridScale = gridScale * 2;

        RectTransform rt = GetComponent<RectTransform>();
        rt.sizeDelta = new Vector2(initxsize * gridScale, initysize * gridScale);

        // This round trip through toString and the parser refreshes all six strings and the name
        // field from the current cells, so the rebuild at the new scale restores every placed
        // block.
        SimpleJSON.JSONNode shipFile = SimpleJSON.JSON.Parse(toString());
        shipInfo.shipName.text = "" + shipFile["name"].Value;
        gridString = shipFile["gridString"].Value;
        systemString = shipFile["systemString"].Value;
        colorString = shipFile["colorString"].Value;
        mirrorString = shipFile["mirrorString"].Value;
        rotationString = shipFile["rotationString"].Value;
        weaponString = shipFile["weaponString"].Value;

        clearCanvas();

        setCanvas(gridSize);

        // load rebuilds the grid itself, so cells are created at the new cellSize derived from the
        // doubled gridScale.
        load(gridSize);
    }

    /// <summary>
    /// Halves the zoom, using the same text round trip as zoomIn before destroying and rebuilding
    /// the grid.
    /// </summary>
    public void zoomOut()
    {
        for (int i = 0; i < hullButtonTrack.Length; i++)
        {
            hullButtonTrack[i] = 0;
        }
        for (int j = 0; j < systemButtonTrack.Length; j++)
        {
            systemButtonTrack[j] = 0;
        }
        for (int k = 0; k < equipButtonTrack.Length; k++)
        {
            equipButtonTrack[k] = 0;
        }

        gridScale = gridScale / 2;

        RectTransform rt = GetComponent<RectTransform>();
        // Unlike zoomIn, both dimensions use the smaller starting side, so the rect becomes
        // square. For example, 600 by 400 at scale 0.5 becomes 200 by 200.
        rt.sizeDelta = new Vector2((Mathf.Min(initysize, initxsize) * gridScale), Mathf.Min(initysize, initxsize) * gridScale);

        SimpleJSON.JSONNode shipFile = SimpleJSON.JSON.Parse(toString());
        shipInfo.shipName.text = "" + shipFile["name"].Value;
        gridString = shipFile["gridString"].Value;
        systemString = shipFile["systemString"].Value;
        colorString = shipFile["colorString"].Value;
        mirrorString = shipFile["mirrorString"].Value;
        rotationString = shipFile["rotationString"].Value;
        weaponString = shipFile["weaponString"].Value;

        clearCanvas();

        setCanvas(gridSize);

        load(gridSize);
    }

    /// <summary>
    /// The counter arrays take their length from the block libraries, so an index into
    /// blockData.HullBlocks, SystemBlocks or WeaponBlocks is also a valid index into the matching
    /// track array.
    /// </summary>
    void Start()
    {
        hullButtonTrack = new int[blockData.HullBlocks.Length];
        systemButtonTrack = new int[blockData.SystemBlocks.Length];
        equipButtonTrack = new int[blockData.WeaponBlocks.Length];

        loadColorPresets();
    }

    /// <summary>
    /// Opens at most one tutorial-style dialog when the builder scene starts. The branches are
    /// checked in order and the first match wins. levelDictionary.items[2] is the same entry
    /// populateHullList uses to unlock the second hull size.
    /// </summary>
    private void Awake()
    {
        if (TutorialController.IsTutorialActive())
        {
            // If the tutorial is active, we want to prevent interrupting
            // the tutorial flow. Show no dialogs when the tutorial is running.
        }
        else if (!DialogManager.IsDialogComplete("BrianIntro"))
        {
            DialogManager.OpenDialog("BrianIntro");
        }
        else
        {
            LevelDictionary levelDictionary = Resources.Load<LevelDictionary>("ItemDictionary/Leveldictionary");
            PlayerController playerController = SaveManager.PlayerController();

            PlayerLevel hullLevels = playerController.GetPlayerLevel(levelDictionary.items[2], true);

            if (DialogManager.IsDialogComplete("BrianPartDrop1") && !DialogManager.IsDialogComplete("BrianNewPart"))
            {
                DialogManager.OpenDialog("BrianNewPart");
            }
            else if (hullLevels.unlock && !DialogManager.IsDialogComplete("ShipSize"))
            {
                DialogManager.OpenDialog("ShipSize");
            }
            else if (showShieldText && DialogManager.IsDialogComplete("ShipSize"))
            {
                DialogManager.OpenDialog("Shields");
            }
            else if (showRadarText && !DialogManager.IsDialogComplete("Radar"))
            {
                DialogManager.OpenDialog("Radar");
            }
        }
    }

    /// <summary>
    /// Leaving toward the hangar. The navigation flag is written before the unsaved-changes check,
    /// so if the confirmation window is shown, exit() later still returns to the hangar.
    /// </summary>
    public void exitCheck()
    {
        PlayerPrefs.SetInt(kShopNavState, kShopNavStatePlayerShop); // player shop is the default when entering via the hanger
        if (hasChanged)
        {
            exitConfirm.SetActive(true);
        }
        else if (PlayerPrefs.GetInt("TutorialStep") == 3)
        {
            MasterController.LoadSceneSingle(SceneIndex.UI_HANGER_TUTORIAL3);
        }
        else
        {
            MasterController.LoadSceneSingle(SceneIndex.UI_HANGER);
        }
    }

    /// <summary>
    /// Same flow as exitCheck, but it records the station shop as the destination that exit() will
    /// read.
    /// </summary>
    public void shopCheck()
    {
        PlayerPrefs.SetInt(kShopNavState, kShopNavStateStationShop);
        if (hasChanged)
        {
            exitConfirm.SetActive(true);
        }
        else if (PlayerPrefs.GetInt("TutorialStep") == 3)
        {
            MasterController.LoadSceneSingle(SceneIndex.UI_HANGER_TUTORIAL3);
        }
        else
        {
            MasterController.LoadSceneSingle(SceneIndex.UI_SHOP_MENU);
        }
    }

    /// <summary>
    /// Scene choice once changes are settled. Tutorial step 3 comes first, then the stored
    /// navigation flag. A missing flag defaults to the player shop value, which leads to the
    /// hangar.
    /// </summary>
    public void exit()
    {
        if (PlayerPrefs.GetInt("TutorialStep") == 3)
        {
            MasterController.LoadSceneSingle(SceneIndex.UI_HANGER_TUTORIAL3);
        }
        else if (PlayerPrefs.GetInt(kShopNavState, kShopNavStatePlayerShop) == kShopNavStatePlayerShop)
        {
            MasterController.LoadSceneSingle(SceneIndex.UI_HANGER);
        }
        else
        {
            MasterController.LoadSceneSingle(SceneIndex.UI_SHOP_MENU);
        }
    }

    /// <summary>
    /// Marks occupied cells that no orthogonal path of occupied cells connects to a core. All cores
    /// are enqueued together so that one breadth-first pass covers them all. The sweep afterwards
    /// lights errors and resets ScanVisited, so the next scan starts clean.
    /// </summary>
    public void checkCPUConnections()
    {
        if (cpuCount > 0)
        {
            for (int i = 0; i < coreList.Count; i++)
            {
                scanningQueue.Enqueue(coreList[i]);
                // Seeds are marked visited as they are enqueued, so scanning never enqueues a core
                // a second time.
                coreList[i].ScanVisited = true;
            }

            scanning();
            looseFlag = false;

            for (int i = 0; i < gridSize; i++)
            {
                for (int j = 0; j < gridSize; j++)
                {
                    // The reversed indices still cover every cell exactly once. Only the visiting
                    // order changes.
                    builderCell tmp = gridValues[gridSize - 1 - j][gridSize - 1 - i].GetComponent<builderCell>();

                    // Only cells with a non-empty bState count. Empty cells are never visited and
                    // never flagged.
                    if (!tmp.ScanVisited && tmp.bState != "")
                    {
                        looseFlag = true;
                        tmp.errorLight.SetActive(true);
                    }
                    else
                    {
                        tmp.errorLight.SetActive(false);
                    }
                    // This reset is the only place the visited marks are cleared. Skipping it
                    // would make the next scan treat every cell as already reached.
                    tmp.ScanVisited = false;
                }
            }
        }
        else
        {
            looseFlag = false;
        }
    }

    /// <summary>
    /// Breadth-first flood over the four orthogonal neighbours. It works because setCanvas stores
    /// each cell at gridValues[ypos][xpos] of its own coordinates. A neighbour is enqueued only if
    /// it is unvisited and has a non-empty bState, so a cell is marked once and enqueued once.
    /// </summary>
    void scanning()
    {
        if (gridValues != null && gridValues.Length > 0)
        {
            while (scanningQueue.Count != 0)
            {
                builderCell tempCell = scanningQueue.Dequeue();

                // Each bounds test keeps the neighbour index inside 0..gridSize-1. For example,
                // with gridSize 8 a cell at xpos 7 skips the +1 neighbour.
                if (tempCell.xpos > 0)
                {
                    builderCell temp = gridValues[tempCell.ypos][tempCell.xpos - 1].GetComponent<builderCell>();
                    if (temp != null && !temp.ScanVisited && temp.bState != "")
                    {
                        temp.ScanVisited = true;
                        scanningQueue.Enqueue(temp);
                    }
                }

                if (tempCell.ypos > 0)
                {
                    builderCell temp = gridValues[tempCell.ypos - 1][tempCell.xpos].GetComponent<builderCell>();
                    if (temp != null && !temp.ScanVisited && temp.bState != "")
                    {
                        temp.ScanVisited = true;
                        scanningQueue.Enqueue(temp);
                    }
                }
                if (tempCell.xpos < gridSize - 1)
                {
                    builderCell temp = gridValues[tempCell.ypos][tempCell.xpos + 1].GetComponent<builderCell>();

                    if (temp != null && !temp.ScanVisited && temp.bState != "")
                    {
                        temp.ScanVisited = true;
                        scanningQueue.Enqueue(temp);
                    }
                }
                if (tempCell.ypos < gridSize - 1)
                {
                    builderCell temp = gridValues[tempCell.ypos + 1][tempCell.xpos].GetComponent<builderCell>();
                    if (temp != null && !temp.ScanVisited && temp.bState != "")
                    {
                        temp.ScanVisited = true;
                        scanningQueue.Enqueue(temp);
                    }
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (hasRun == false)
        {
            // Forces layout so the rect reports its real size before the initial sizes are
            // captured. Without it the first-frame rect could still be unsized, and every cell
            // size derived from it would be wrong.
            Canvas.ForceUpdateCanvases();
            initposx = GetComponent<RectTransform>().anchoredPosition.x;
            initposy = GetComponent<RectTransform>().anchoredPosition.y;
            initxsize = GetComponent<RectTransform>().rect.width;
            initysize = GetComponent<RectTransform>().rect.height;

            // The ship file path is the platform save folder joined with the file name stored
            // under "ShipFile".
            fileString = OSController.ShipSavePath() + PlayerPrefs.GetString("ShipFile");

            FileInput loadfile = new FileInput();
            scanningQueue = new Queue<builderCell>();

            loadfile.getFile(fileString);

            SimpleJSON.JSONNode shipFile = SimpleJSON.JSON.Parse(loadfile.FileContents);

            // The size dropdown options are filled before load sets shipSize.value from the file's
            // grid size.
            populateHullList();

            shipInfo.shipName.text = "" + shipFile["name"].Value;
            gridString = shipFile["gridString"].Value;
            systemString = shipFile["systemString"].Value;
            colorString = shipFile["colorString"].Value;
            mirrorString = shipFile["mirrorString"].Value;
            rotationString = shipFile["rotationString"].Value;
            weaponString = shipFile["weaponString"].Value;

            // This first build uses the field's starting gridSize. The load call below then
            // rebuilds the grid with the size stored in the file, which is written as a quoted
            // string and read back with AsInt.
            setCanvas(gridSize);

            load(shipFile["gridSize"].AsInt);

            currentTool = ' ';
            currentValue = 0;
            currentColor = colorBox.color;

            undoQueue = new Stack<editorAction>();
            redoQueue = new Stack<editorAction>();

            hasRun = true;
        }
        // Everything below runs every frame. It mirrors the totals into the stat texts and turns
        // values red when CPU or power exceed their maximums, or when thrust is zero or negative.
        currentColor = colorBox.color;
        shipInfo.CPU.text = "" + CPU;
        shipInfo.CPU_max.text = "" + CPUMax;

        if (CPU > CPUMax)
        {
            shipInfo.CPU_max.color = Color.red;
            shipInfo.CPU.color = Color.red;
        }
        else
        {
            shipInfo.CPU_max.color = Color.white;
            shipInfo.CPU.color = Color.white;
        }

        shipInfo.power.text = "" + power;
        shipInfo.power_max.text = "" + powerMax;

        if (power > powerMax)
        {
            shipInfo.power.color = Color.red;
            shipInfo.power_max.color = Color.red;
        }
        else
        {
            shipInfo.power.color = Color.white;
            shipInfo.power_max.color = Color.white;
        }

        shipInfo.Weight.text = "" + Weight;
        shipInfo.thrust.text = "" + thrust;

        if (thrust <= 0)
        {
            shipInfo.thrust.color = Color.red;
        }
        else
        {
            shipInfo.thrust.color = Color.white;
        }

        shipInfo.Maneuvering.text = "" + Maneuvering;
        shipInfo.capacitor.text = "" + capacitor;
        shipInfo.total.text = "" + blockTotal;

        // The preview icon shows the selected block. It is hidden in erase mode, and only hull
        // blocks show the chosen colour, rotation and flip.
        if (currentTool != 'e')
        {
            hullInfo.icon.gameObject.SetActive(true);
            if (currentTool == 'h')
            {
                hullInfo.icon.color = currentColor;
                hullInfo.icon.rectTransform.rotation = Quaternion.Euler(new Vector3(0f, 0f, (rotationValue * -90)));

                switch (flipValue)
                {
                    case 0:
                        hullInfo.icon.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                        break;
                    case 1:
                        hullInfo.icon.rectTransform.localScale = new Vector3(-1f, 1f, 1f);
                        break;
                    case 2:
                        hullInfo.icon.rectTransform.localScale = new Vector3(1f, -1f, 1f);
                        break;
                    case 3:
                        hullInfo.icon.rectTransform.localScale = new Vector3(-1f, -1f, 1f);
                        break;
                }
            }
            else
            {
                hullInfo.icon.color = Color.white;
                hullInfo.icon.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                hullInfo.icon.rectTransform.rotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
            }
        }
        else
        {
            hullInfo.icon.gameObject.SetActive(false);
        }

        // The scan runs at most once per request, because the flag is cleared before
        // checkCPUConnections is called.
        if (runScan == true)
        {
            runScan = false;
            checkCPUConnections();
        }

        // errorState starts false and each failing check sets it. For example, a design with one
        // core and positive thrust but CPU over its maximum shows only the CPU notice and hides
        // the ready notice.
        errorState = false;
        if (cpuCount < 1)
        {
            errorState = true;
            cpuMissingNotice.SetActive(true);
        }
        else
        {
            cpuMissingNotice.SetActive(false);
        }

        if (CPU > CPUMax)
        {
            errorState = true;
            cpuNotice.SetActive(true);
        }
        else
        {
            cpuNotice.SetActive(false);
        }

        if (power > powerMax)
        {
            errorState = true;
            powerNotice.SetActive(true);
        }
        else
        {
            powerNotice.SetActive(false);
        }

        if (thrust <= 0)
        {
            errorState = true;
            thrustNotice.SetActive(true);
        }
        else
        {
            thrustNotice.SetActive(false);
        }

        if (looseFlag == true)
        {
            errorState = true;
            looseNotice.SetActive(true);
        }
        else
        {
            looseNotice.SetActive(false);
        }

        if (errorState == false)
        {
            readyNotice.SetActive(true);
        }
        else
        {
            readyNotice.SetActive(false);
        }
    }

    public void eraseMode()
    {
        currentTool = 'e';
    }

    /// <summary>
    /// Cycles 0→1→2→3→0. For example, 3 + 1 = 4 and 4 % 4 = 0.
    /// </summary>
    public void updateRotation()
    {
        rotationValue = (rotationValue + 1) % 4;
    }

    /// <summary>
    /// Cycles the flip mode through the same four values the preview switch in Update handles.
    /// </summary>
    public void updateMirror()
    {
        flipValue = (flipValue + 1) % 4;
    }

    public void updateColor()
    {
        currentColor = colorBox.color;
    }

    /// <summary>
    /// Copies the edited name text into shipName, which toString escapes into the saved JSON.
    /// </summary>
    public void updateName()
    {
        shipName = shipInfo.shipName.text;
    }

    /// <summary>
    /// Writes the current design text through a FileInput that was given fileString, then clears
    /// hasChanged so the exit checks stop asking for confirmation.
    /// </summary>
    public void updateFile()
    {
        FileInput loadfile = new FileInput();

        loadfile.getFile(fileString);

        loadfile.writeFile(toString());

        hasChanged = false;
    }

    /// <summary>
    /// Copies the same text that updateFile writes.
    /// </summary>
    public void toClipboard()
    {
        GUIUtility.systemCopyBuffer = toString();
    }

    public void VisitShop()
    {
    }

    /// <summary>
    /// Changes the grid size from the dropdown while keeping the design centred. The history is
    /// reset first because stored cell coordinates would not match the new grid. If the chosen size
    /// equals the current one, nothing is rebuilt and no scan is requested.
    /// </summary>
    public void resizeCanvas()
    {
        undoQueue = new Stack<editorAction>();
        redoQueue = new Stack<editorAction>();
        for (int i = 0; i < hullButtonTrack.Length; i++)
        {
            hullButtonTrack[i] = 0;
        }
        for (int j = 0; j < systemButtonTrack.Length; j++)
        {
            systemButtonTrack[j] = 0;
        }
        for (int k = 0; k < equipButtonTrack.Length; k++)
        {
            equipButtonTrack[k] = 0;
        }

        int size = 0;
        // The index-to-size mapping is the inverse of realSizeToIndex. populateHullList only ever
        // adds a leading run of names, so option i always corresponds to the i-th size here.
        switch (shipSize.value)
        {
            case 0:
                size = 8;
                break;
            case 1:
                size = 12;
                break;
            case 2:
                size = 16;
                break;
            case 3:
                size = 20;
                break;
            case 4:
                size = 24;
                break;
            case 5:
                size = 28;
                break;
            case 6:
                size = 32;
                break;
            case 7:
                size = 38;
                break;
        }

        if (size > gridSize)
        {
            upscaleData(size);
            runScan = true;
        }
        else if (size < gridSize)
        {
            downscaleData(size);
            runScan = true;
        }
    }

    /// <summary>
    /// Turns a grid side length into a dropdown index. Any value that is not listed falls through
    /// to the default together with 8 and returns 0.
    /// </summary>
    public int realSizeToIndex(int realSize)
    {
        switch (realSize)
        {
            case 8:
            default:
                realSize = 0;
                break;
            case 12:
                realSize = 1;
                break;
            case 16:
                realSize = 2;
                break;
            case 20:
                realSize = 3;
                break;
            case 24:
                realSize = 4;
                break;
            case 28:
                realSize = 5;
                break;
            case 32:
                realSize = 6;
                break;
            case 38:
                realSize = 7;
                break;
        }
        return realSize;
    }

    /// <summary>
    /// Shrinks the grid by cropping an equal margin from every side. The six strings are built from
    /// the old cells first, then clearCanvas runs while gridSize still has the old value so it
    /// visits every old cell. Only after that is gridSize changed and the grid rebuilt from the
    /// cropped strings.
    /// </summary>
    public void downscaleData(int newSize)
    {
        if (gridSize >= newSize)
        {
            string tempBlockData = "";
            string tempSystemData = "";
            string tempWeaponData = "";
            string tempRotateData = "";
            string tempMirrorData = "";
            string tempColorData = "";

            // For example, 32 down to 24 gives deltaSize 8, so indices 4 to 27 are kept, which is
            // 24 per side. All sizes in the list are even, so every difference splits evenly
            // between the two sides.
            int deltaSize = gridSize - newSize;

            for (int i = deltaSize / 2; i < gridSize - deltaSize / 2; i++)
            {
                for (int j = deltaSize / 2; j < gridSize - deltaSize / 2; j++)
                {
                    tempBlockData = tempBlockData + gridValues[i][j].GetComponent<builderCell>().bState + ",";
                }
            }

            for (int i = deltaSize / 2; i < gridSize - deltaSize / 2; i++)
            {
                for (int j = deltaSize / 2; j < gridSize - deltaSize / 2; j++)
                {
                    tempSystemData = tempSystemData + gridValues[i][j].GetComponent<builderCell>().sState + ",";
                }
            }

            for (int i = deltaSize / 2; i < gridSize - deltaSize / 2; i++)
            {
                for (int j = deltaSize / 2; j < gridSize - deltaSize / 2; j++)
                {
                    tempWeaponData = tempWeaponData + gridValues[i][j].GetComponent<builderCell>().wState + ",";
                }
            }

            for (int i = deltaSize / 2; i < gridSize - deltaSize / 2; i++)
            {
                for (int j = deltaSize / 2; j < gridSize - deltaSize / 2; j++)
                {
                    tempRotateData = tempRotateData + gridValues[i][j].GetComponent<builderCell>().rState + ",";
                }
            }

            for (int i = deltaSize / 2; i < gridSize - deltaSize / 2; i++)
            {
                for (int j = deltaSize / 2; j < gridSize - deltaSize / 2; j++)
                {
                    tempMirrorData = tempMirrorData + gridValues[i][j].GetComponent<builderCell>().fState + ",";
                }
            }

            for (int i = deltaSize / 2; i < gridSize - deltaSize / 2; i++)
            {
                for (int j = deltaSize / 2; j < gridSize - deltaSize / 2; j++)
                {
                    tempColorData = tempColorData + gridValues[i][j].GetComponent<builderCell>().cState + ",";
                }
            }

            gridString = tempBlockData;
            systemString = tempSystemData;
            weaponString = tempWeaponData;
            mirrorString = tempMirrorData;
            rotationString = tempRotateData;
            colorString = tempColorData;

            clearCanvas();
            gridSize = newSize;

            setCanvas(gridSize);

            load(gridSize);
        }
    }

    /// <summary>
    /// Grows the grid by padding every side with empty entries. The old design stays centred, and
    /// the same order as downscaleData applies: build the strings, clear at the old size, set the
    /// new size, rebuild.
    /// </summary>
    public void upscaleData(int newSize)
    {
        if (gridSize <= newSize)
        {
            string tempBlockData = "";
            string tempSystemData = "";
            string tempWeaponData = "";
            string tempRotateData = "";
            string tempMirrorData = "";
            string tempColorData = "";
            string outsideLayer = "";
            string startstring = "";

            // For example, 8 up to 12 gives deltaSize 4. outsideLayer becomes 2 rows of 12 empty
            // entries, and startstring becomes 2 empty entries, so each old row turns into 2 + 8 +
            // 2 = 12 entries and the total is 12 × 12.
            int deltaSize = newSize - gridSize;

            for (int j = 0; j < deltaSize / 2; j++)
            {
                for (int k = 0; k < newSize; k++)
                {
                    outsideLayer = outsideLayer + ",";
                }
                startstring = startstring + ",";
            }

            tempBlockData = tempBlockData + outsideLayer;
            for (int i = 0; i < gridSize; i++)
            {
                tempBlockData = tempBlockData + startstring;
                for (int j = 0; j < gridSize; j++)
                {
                    tempBlockData = tempBlockData + gridValues[i][j].GetComponent<builderCell>().bState + ",";
                }
                tempBlockData = tempBlockData + startstring;
            }
            tempBlockData = tempBlockData + outsideLayer;

            tempSystemData = tempSystemData + outsideLayer;
            for (int i = 0; i < gridSize; i++)
            {
                tempSystemData = tempSystemData + startstring;
                for (int j = 0; j < gridSize; j++)
                {
                    tempSystemData = tempSystemData + gridValues[i][j].GetComponent<builderCell>().sState + ",";
                }
                tempSystemData = tempSystemData + startstring;
            }
            tempSystemData = tempSystemData + outsideLayer;

            tempWeaponData = tempWeaponData + outsideLayer;
            for (int i = 0; i < gridSize; i++)
            {
                tempWeaponData = tempWeaponData + startstring;
                for (int j = 0; j < gridSize; j++)
                {
                    tempWeaponData = tempWeaponData + gridValues[i][j].GetComponent<builderCell>().wState + ",";
                }
                tempWeaponData = tempWeaponData + startstring;
            }
            tempWeaponData = tempWeaponData + outsideLayer;

            tempMirrorData = tempMirrorData + outsideLayer;
            for (int i = 0; i < gridSize; i++)
            {
                tempMirrorData = tempMirrorData + startstring;
                for (int j = 0; j < gridSize; j++)
                {
                    tempMirrorData = tempMirrorData + gridValues[i][j].GetComponent<builderCell>().fState + ",";
                }
                tempMirrorData = tempMirrorData + startstring;
            }
            tempMirrorData = tempMirrorData + outsideLayer;

            tempRotateData = tempRotateData + outsideLayer;
            for (int i = 0; i < gridSize; i++)
            {
                tempRotateData = tempRotateData + startstring;
                for (int j = 0; j < gridSize; j++)
                {
                    tempRotateData = tempRotateData + gridValues[i][j].GetComponent<builderCell>().rState + ",";
                }
                tempRotateData = tempRotateData + startstring;
            }
            tempRotateData = tempRotateData + outsideLayer;

            tempColorData = tempColorData + outsideLayer;
            for (int i = 0; i < gridSize; i++)
            {
                tempColorData = tempColorData + startstring;
                for (int j = 0; j < gridSize; j++)
                {
                    tempColorData = tempColorData + gridValues[i][j].GetComponent<builderCell>().cState + ",";
                }
                tempColorData = tempColorData + startstring;
            }
            tempColorData = tempColorData + outsideLayer;

            gridString = tempBlockData;
            systemString = tempSystemData;
            weaponString = tempWeaponData;
            mirrorString = tempMirrorData;
            rotationString = tempRotateData;
            colorString = tempColorData;

            clearCanvas();
            gridSize = newSize;

            setCanvas(gridSize);

            load(gridSize);
        }
    }

    /// <summary>
    /// Writes the design as JSON by hand. gridSize is written as a quoted string and each of the
    /// six strings lists every cell with a trailing comma, so splitting one on commas gives
    /// gridSize² entries plus one empty entry at the end. The result is read back by SimpleJSON in
    /// zoomIn, zoomOut and Update.
    /// </summary>
    public string toString()
    {
        string output = "{\n";

        output += "\t\"id\":" + 0 + ",\n";

        output += "\t\"Version\":\"1.0\",\n";

        // Only the name is escaped. The per-cell strings are written between the quotes as they
        // are.
        output += "\t\"name\":\"" + SimpleJSON.JSONNode.Escape(shipName) + "\",\n";

        output += "\t\"gridSize\":\"" + gridSize + "\",\n";

        output += "\t\"gridString\":\"";
        for (int i = 0; i < gridSize; i++)
        {
            for (int j = 0; j < gridSize; j++)
            {
                output = output + "" + gridValues[i][j].GetComponent<builderCell>().bState + ",";
            }
        }
        output += "\",\n";

        output += "\t\"systemString\":\"";
        for (int i = 0; i < gridSize; i++)
        {
            for (int j = 0; j < gridSize; j++)
            {
                output = output + "" + gridValues[i][j].GetComponent<builderCell>().sState + ",";
            }
        }
        output += "\",\n";

        output += "\t\"weaponString\":\"";
        for (int i = 0; i < gridSize; i++)
        {
            for (int j = 0; j < gridSize; j++)
            {
                output = output + "" + gridValues[i][j].GetComponent<builderCell>().wState + ",";
            }
        }
        output += "\",\n";

        output += "\t\"mirrorString\":\"";
        for (int i = 0; i < gridSize; i++)
        {
            for (int j = 0; j < gridSize; j++)
            {
                output = output + "" + gridValues[i][j].GetComponent<builderCell>().fState + ",";
            }
        }
        output += "\",\n";

        output += "\t\"rotationString\":\"";
        for (int i = 0; i < gridSize; i++)
        {
            for (int j = 0; j < gridSize; j++)
            {
                output = output + "" + gridValues[i][j].GetComponent<builderCell>().rState + ",";
            }
        }
        output += "\",\n";

        output += "\t\"colorString\":\"";
        for (int i = 0; i < gridSize; i++)
        {
            for (int j = 0; j < gridSize; j++)
            {
                output = output + "" + gridValues[i][j].GetComponent<builderCell>().cState + ",";
            }
        }
        output += "\",\n";

        output += "}";
        return output;
    }

    /// <summary>
    /// Returns the selected option index of the dropdown on the given object, as decimal text.
    /// </summary>
    public string getDrowDownValue(GameObject dropDown)
    {
        Dropdown testDown = dropDown.GetComponent<Dropdown>();
        return "" + testDown.value;
    }

    public void toggleFileLoad(bool state)
    {
        fileWindow.SetActive(state);
    }

    public void toggleNew(bool state)
    {
        newWindow.SetActive(state);
    }

    /// <summary>
    /// Stores the colour as six hex digits, RRGGBB, under a key that starts with the current save's
    /// hash, so each save keeps its own presets.
    /// </summary>
    public void saveColorPreset(int index, Color color)
    {
        Debug.Log("recording " + index + "Color preset: " + string.Format("{0:X2}{1:X2}{2:X2}", ToByte(color.r), ToByte(color.g), ToByte(color.b)));
        PlayerPrefs.SetString(SaveManager.SaveController().current.meta.hash + "_color_" + index, string.Format("{0:X2}{1:X2}{2:X2}", ToByte(color.r), ToByte(color.g), ToByte(color.b)));
    }

    /// <summary>
    /// Restores presets from index 1 upward. The loop stops at the first missing index, so any
    /// presets stored after a gap are not loaded. For each preset it moves the picker to the stored
    /// colour and asks ColorPresets to create a button.
    /// </summary>
    public void loadColorPresets()
    {
        Color tempColor;
        GameObject temp = GameObject.Find("Presets");
        GameObject Picker = GameObject.Find("Picker 2.0");

        for (int i = 1; i < 10; i++)
        {
            if (PlayerPrefs.HasKey(SaveManager.SaveController().current.meta.hash + "_color_" + i))
            {
                ColorUtility.TryParseHtmlString("#" + PlayerPrefs.GetString(SaveManager.SaveController().current.meta.hash + "_color_" + i), out tempColor);
                Picker.GetComponent<ColorPicker>().R = tempColor.r;
                Picker.GetComponent<ColorPicker>().G = tempColor.g;
                Picker.GetComponent<ColorPicker>().B = tempColor.b;

                temp.GetComponent<ColorPresets>().CreatePresetButton(false);
            }
            else
            {
                Debug.Log("Exiting with " + i + "Color presets");
                break;
            }
        }
    }

    /// <summary>
    /// Clamps to 0..1 and truncates. For example, 0.5 × 255 = 127.5 becomes 127, and 1.2 clamps to
    /// 1 and becomes 255.
    /// </summary>
    private static byte ToByte(float f)
    {
        f = Mathf.Clamp01(f);
        return (byte)(f * 255);
    }

    /// <summary>
    /// Builds a fresh grid of gridSize × gridSize cell objects and resets every total, counter and
    /// scan structure, since the totals are rebuilt as cells receive data. The grid must be empty
    /// before this runs, because the array is replaced without destroying old cells. load and the
    /// resize paths call clearCanvas first for that reason.
    /// </summary>
    public void setCanvas(int _gridSize)
    {
        scanningQueue = new Queue<builderCell>();
        coreList = new List<builderCell>();
        runScan = false;
        gridSize = _gridSize;
        Weight = 0;
        Maneuvering = 0;
        CPU = 0;
        power = 0;
        CPUMax = 0;
        powerMax = 0;
        capacitor = 0;
        thrust = 0;
        energy = 0;
        blockTotal = 0;
        cpuCount = 0;
        Array.Clear(hullButtonTrack, 0, hullButtonTrack.Length);
        Array.Clear(systemButtonTrack, 0, systemButtonTrack.Length);
        Array.Clear(equipButtonTrack, 0, equipButtonTrack.Length);

        currentTool = ' ';

        RectTransform rt = transform.parent.gameObject.GetComponent<RectTransform>();
        gridValues = new GameObject[gridSize][];
        // For example, a starting size of 800 by 600 at scale 1 with 12 cells per side gives 600 /
        // 12 = 50 per cell.
        cellSize = ((Mathf.Min(initxsize, initysize) * gridScale) / gridSize);
        GameObject temp;
        lineH = rt.rect.height * gridScale;
        lineW = rt.rect.width * gridScale;

        for (int i = 0; i < gridSize; i++)
        {
            gridValues[gridSize - 1 - i] = new GameObject[gridSize];
            for (int j = 0; j < gridSize; j++)
            {
                temp = Instantiate(cell);
                temp.transform.SetParent(gameObject.transform);
                temp.GetComponent<RectTransform>().sizeDelta = new Vector2(cellSize, cellSize);
                // The loop variable i sets x and j sets y, counting down from the far edge. With
                // gridSize 8, cellSize 50 and a span of 400, i = 0 gives x = 400 - 200 - 25 = 175,
                // the rightmost centre, and i = 7 gives -175. So the first array index grows from
                // left to right and the second from bottom to top.
                temp.GetComponent<RectTransform>().anchoredPosition = new Vector2((gridSize - i) * cellSize - (Mathf.Min(initxsize, initysize) * gridScale) / 2 - (cellSize / 2), (gridSize - j) * cellSize - ((Mathf.Min(initxsize, initysize) * gridScale) / 2) - cellSize / 2);
                // Because each cell is stored at the reversed indices and those same values become
                // xpos and ypos, gridValues[ypos][xpos] always returns the cell itself. The flood
                // fill in scanning relies on this.
                gridValues[gridSize - 1 - i][gridSize - 1 - j] = temp;
                temp.GetComponent<builderCell>().init();
                temp.GetComponent<builderCell>().xpos = gridSize - 1 - j; //use this to scan for loose parts
                temp.GetComponent<builderCell>().ypos = gridSize - 1 - i; //use this to scan for loose parts
            }
        }
    }

    /// <summary>
    /// Rebuilds the grid at the given size and hands each cell its six entries in gridValues[i][j]
    /// order, the same order toString writes. Filling stops when gridString runs out of entries, so
    /// any cells beyond that keep the state their init left. An empty gridString splits into a
    /// single empty entry, so only the first cell is handed empty values.
    /// </summary>
    public void load(int _gridSize)
    {
        clearCanvas();
        setCanvas(_gridSize);
        shipSize.value = realSizeToIndex(_gridSize);

        string[] temp = gridString.Split(',');
        string[] rtemp = rotationString.Split(',');
        string[] mtemp = mirrorString.Split(',');
        string[] ctemp = colorString.Split(',');
        string[] stemp = systemString.Split(',');
        string[] wtemp = weaponString.Split(',');

        int index = 0;
        builderCell cellTemp;

        for (int i = 0; i < gridSize; i++)
        {
            for (int j = 0; j < gridSize; j++)
            {
                cellTemp = gridValues[i][j].GetComponent<builderCell>();
                if (index < temp.Length)
                {
                    cellTemp.loadData(temp[index], rtemp[index], mtemp[index], ctemp[index], stemp[index], wtemp[index]);
                    index++;
                }
            }
        }
    }

    /// <summary>
    /// Starts a blank design. Unlike resizeCanvas, it keeps none of the old cells, and it clears
    /// both history stacks.
    /// </summary>
    public void newDesign(int _gridSize)
    {
        //clear out the canvas
        clearCanvas();

        //create new canvas
        setCanvas(_gridSize);

        undoQueue = new Stack<editorAction>();
        redoQueue = new Stack<editorAction>();
    }

    /// <summary>
    /// Destroys every cell object and drops the array. It iterates with the current gridSize, so it
    /// must run before gridSize changes. Destroy takes effect at the end of the frame, but the
    /// array references are cleared at once.
    /// </summary>
    public void clearCanvas()
    {
        for (int i = 0; i < gridSize; i++)
        {
            for (int j = 0; j < gridSize; j++)
            {
                if (gridValues[i][j] != null)
                {
                    GameObject.Destroy(gridValues[i][j]);
                    gridValues[i][j] = null;
                }
            }
            if (gridValues[i] != null)
            {
                gridValues[i] = null;
            }
        }
        if (gridValues != null)
        {
            gridValues = null;
        }
    }

    /// <summary>
    /// Selects a block for placement. It sets currentTool and currentValue, fills the info panel
    /// from the chosen library entry, and shows only the feature icons that apply. Each case first
    /// hides all icons, then enables the ones it needs.
    /// </summary>
    public void setBlock(blockSelect.blockType _context, int index)
    {
        blockSelect.blockType prevContext = context;
        context = _context;

        for (int i = 0; i < hullInfo.blockIcons.Length; i++)
        {
            hullInfo.blockIcons[i].SetActive(false);
        }
        switch (context)
        {
            case blockSelect.blockType.HULL:
            case blockSelect.blockType.WING:
                Static_Block tempStatBlock = blockData.HullBlocks[index];
                GameObject tempObj = blockData.HullBlocks[index].gameObject;

                hullInfo.Weight.text = "" + tempStatBlock.weight;
                hullInfo.power.text = "" + tempStatBlock.powerCost;
                hullInfo.CPU.text = "" + tempStatBlock.cpuCopst;
                hullInfo.Maneuvering.text = "" + tempStatBlock.maneuvering;
                hullInfo.thrust.text = "0";
                hullInfo.capacitor.text = "0";
                hullInfo.BlockName.text = tempStatBlock.name;

                hullInfo.icon.sprite = tempObj.GetComponent<SpriteRenderer>().sprite;

                currentTool = 'h';
                currentValue = index;

                if (tempStatBlock.isWing)
                {
                    hullInfo.blockIcons[1].SetActive(true);
                }
                else
                {
                    hullInfo.blockIcons[0].SetActive(true);
                }

                // Switching from equipment to a hull block hides the fitting markers that the
                // equipment case turned on.
                if (prevContext == blockSelect.blockType.EQUIPMENT)
                {
                    Debug.Log("_-------------------------------------_____---: unset eqwuip");
                    for (int i = 0; i < gridSize * gridSize; i++)
                    {
                        // Row-major walk. For example, with gridSize 8, i = 19 addresses [2][3].
                        // Since i is below gridSize², the % gridSize on the row index never
                        // changes it.
                        gridValues[(i / gridSize) % gridSize][i % gridSize].GetComponent<builderCell>().fittingMarker.gameObject.SetActive(false);
                    }
                }

                break;
            case blockSelect.blockType.SYSTEM:
            case blockSelect.blockType.DECORATION:
                system_block tempSystemblock = blockData.SystemBlocks[index];
                tempObj = blockData.SystemBlocks[index].gameObject;

                hullInfo.Weight.text = "" + tempSystemblock.weight;
                hullInfo.power.text = "" + tempSystemblock.powerCost;
                hullInfo.CPU.text = "" + tempSystemblock.cpuCost;
                hullInfo.Maneuvering.text = "" + tempSystemblock.maneuvering;
                hullInfo.thrust.text = "" + tempSystemblock.thrust;
                hullInfo.capacitor.text = "" + tempSystemblock.capacitor;
                hullInfo.BlockName.text = tempSystemblock.name;

                hullInfo.icon.sprite = tempObj.GetComponent<SpriteRenderer>().sprite;

                currentTool = 's';
                currentValue = index;

                if (tempSystemblock.cpuCost < 0)
                {
                    hullInfo.blockIcons[2].SetActive(true);
                }
                if (tempSystemblock.powerCost < 0)
                {
                    hullInfo.blockIcons[3].SetActive(true);
                }
                if (tempSystemblock.isFitting)
                {
                    hullInfo.blockIcons[4].SetActive(true);
                }
                if (tempSystemblock.thrust > 0)
                {
                    hullInfo.blockIcons[5].SetActive(true);
                }
                if (tempSystemblock.capacitor > 0)
                {
                    hullInfo.blockIcons[6].SetActive(true);
                }
                if (tempSystemblock.isShield)
                {
                    hullInfo.blockIcons[7].SetActive(true);
                }

                if (prevContext == blockSelect.blockType.EQUIPMENT)
                {
                    Debug.Log("_-------------------------------------_____---: unset eqwuip");
                    for (int i = 0; i < gridSize * gridSize; i++)
                    {
                        gridValues[(i / gridSize) % gridSize][i % gridSize].GetComponent<builderCell>().fittingMarker.gameObject.SetActive(false);
                    }
                }

                break;
            case blockSelect.blockType.EQUIPMENT:
                weapon_block tempWeaponBlock = blockData.WeaponBlocks[index];
                tempObj = blockData.WeaponBlocks[index].gameObject;

                hullInfo.Weight.text = "" + tempWeaponBlock.weight;
                hullInfo.power.text = "" + tempWeaponBlock.powerCost;
                hullInfo.CPU.text = "" + tempWeaponBlock.cpuCost;
                hullInfo.Maneuvering.text = "" + tempWeaponBlock.maneuvering;
                hullInfo.thrust.text = "" + tempWeaponBlock.thrust;
                hullInfo.capacitor.text = "" + tempWeaponBlock.capacitor;
                hullInfo.BlockName.text = tempWeaponBlock.name;

                hullInfo.icon.sprite = tempObj.GetComponent<SpriteRenderer>().sprite;

                currentTool = 'w';
                currentValue = index;

                if (tempWeaponBlock.radarStr > 0)
                {
                    hullInfo.blockIcons[8].SetActive(true);
                }
                if (tempWeaponBlock.bomb)
                {
                    hullInfo.blockIcons[9].SetActive(true);
                }
                if (index == 0 || index == 9 || index == 18)
                {
                    hullInfo.blockIcons[10].SetActive(true);
                }
                if (index == 1 || index == 10 || index == 17)
                {
                    hullInfo.blockIcons[11].SetActive(true);
                }
                if (index == 3 || index == 8)
                {
                    hullInfo.blockIcons[12].SetActive(true);
                }
                if (index == 2 || index == 11)
                {
                    hullInfo.blockIcons[13].SetActive(true);
                }
                if (index == 15 || index == 16)
                {
                    hullInfo.blockIcons[14].SetActive(true);
                }

                Debug.Log("_-------------------------------------_____---: set eqwuip");
                builderCell temp;
                // Shows a fitting marker on every cell whose sState is "8", "9" or "10". Markers
                // are only turned on here; they are hidden only when the selection switches from
                // equipment to a hull or system block.
                for (int i = 0; i < gridSize * gridSize; i++)
                {
                    temp = gridValues[(i / gridSize) % gridSize][i % gridSize].GetComponent<builderCell>();
                    if (temp.sState == "8" || temp.sState == "9" || temp.sState == "10")
                    {
                        temp.fittingMarker.gameObject.SetActive(true);
                    }
                }

                break;
        }
    }

    /// <summary>
    /// Updates the hull info texts for a library index, and only when that entry is non-null.
    /// </summary>
    public void setHull(int selected)
    {
        if (blockData.HullBlocks[selected] != null)
        {
            hullInfo.Weight.text = "" + blockData.HullBlocks[selected].weight;
            hullInfo.power.text = "" + blockData.HullBlocks[selected].powerCost;
            hullInfo.CPU.text = "" + blockData.HullBlocks[selected].cpuCopst;
            hullInfo.Maneuvering.text = "" + blockData.HullBlocks[selected].maneuvering;
        }
    }

    /// <summary>
    /// Fills the system info panel. A system with empty flags is labelled "Decoration".
    /// </summary>
    public void setSystem(int selected)
    {
        if (blockData.SystemBlocks[selected] != null)
        {
            systemInfo.Weight.text = "" + blockData.SystemBlocks[selected].weight;
            systemInfo.power.text = "" + blockData.SystemBlocks[selected].powerCost;
            systemInfo.CPU.text = "" + blockData.SystemBlocks[selected].cpuCost;
            systemInfo.Maneuvering.text = "" + blockData.SystemBlocks[selected].maneuvering;
            systemInfo.capacitor.text = "" + blockData.SystemBlocks[selected].capacitor;
            systemInfo.thrust.text = "" + blockData.SystemBlocks[selected].thrust;

            if (blockData.SystemBlocks[selected].flags != "")
            {
                systemInfo.type.text = blockData.SystemBlocks[selected].flags;
            }
            else
            {
                systemInfo.type.text = "Decoration";
            }
        }
    }

    /// <summary>
    /// Fills the weapon info panel, including energy cost. As with systems, empty flags show
    /// "Decoration".
    /// </summary>
    public void setWeapon(int selected)
    {
        if (blockData.WeaponBlocks[selected] != null)
        {
            weaponInfo.Weight.text = "" + blockData.WeaponBlocks[selected].weight;
            weaponInfo.power.text = "" + blockData.WeaponBlocks[selected].powerCost;
            weaponInfo.CPU.text = "" + blockData.WeaponBlocks[selected].cpuCost;
            weaponInfo.energy.text = "" + blockData.WeaponBlocks[selected].energyCost;

            if (blockData.WeaponBlocks[selected].flags != "")
            {
                weaponInfo.type.text = blockData.WeaponBlocks[selected].flags;
            }
            else
            {
                weaponInfo.type.text = "Decoration";
            }
        }
    }

    /// <summary>
    /// Undoes one action by replaying its opposite through the cell, using the action's own tool
    /// settings. Afterwards it restores the user's tool, value, rotation, flip, colour and button,
    /// so the selection looks unchanged. With an empty stack only that restore happens.
    /// </summary>
    public void undoAction()
    {
        char tempTool = currentTool;
        int tempValue = currentValue;
        int tempRotation = rotationValue;
        int tempFlip = flipValue;
        Color tempColor = currentColor;

        blockButton tempButton = currentButton;

        if (undoQueue.Count > 0)
        {
            editorAction undoState = undoQueue.Pop();

            switch (undoState.toolState)
            {
                // An erase is undone by placing again what was erased. The recorded tool, index,
                // rotation, flip and colour are loaded, and the matching block button is selected,
                // before the cell is clicked.
                case 'e':
                    Debug.Log("undo erase -" + undoState.eraseToolState);
                    currentTool = undoState.eraseToolState;
                    currentValue = undoState.toolValue;
                    rotationValue = undoState.rotateState;
                    flipValue = undoState.flipState;
                    currentColor = undoState.colorState;
                    switch (undoState.eraseToolState)
                    {
                        case 'h':
                            currentButton = hullButtons[currentValue];
                            break;
                        case 's':
                            currentButton = systemButtons[currentValue];
                            break;
                        case 'w':
                            currentButton = equipButtons[currentValue];
                            break;
                    }
                    gridValues[undoState.y][undoState.x].GetComponent<builderCell>().isClicked(false);
                    break;
                case 'p':
                    currentColor = undoState.colorState;
                    gridValues[undoState.y][undoState.x].GetComponent<builderCell>().mousePaint(undoState.colorState);
                    break;
                // Any other action type was a placement, so it is undone by erasing that cell.
                default:
                    currentTool = 'e';
                    gridValues[undoState.y][undoState.x].GetComponent<builderCell>().isClicked(false);
                    break;
            }
            // The popped action moves to the redo stack unchanged.
            redoQueue.Push(undoState);
        }

        currentTool = tempTool;
        currentValue = tempValue;
        rotationValue = tempRotation;
        flipValue = tempFlip;
        currentColor = tempColor;
        currentButton = tempButton;
    }

    /// <summary>
    /// Re-sends both guide flags to every cell, looping over the array's own lengths.
    /// </summary>
    public void upDateGridShow()
    {
        showGrid = gridCheck.getCheck();

        for (int i = 0; i < gridValues.Length; i++)
        {
            for (int j = 0; j < gridValues[i].Length; j++)
            {
                gridValues[i][j].GetComponent<builderCell>().updateGuides(showGrid, showFacing);
            }
        }
    }

    public void upDateFacingShow()
    {
        showFacing = facingCheck.getCheck();

        for (int i = 0; i < gridValues.Length; i++)
        {
            for (int j = 0; j < gridValues[i].Length; j++)
            {
                gridValues[i][j].GetComponent<builderCell>().updateGuides(showGrid, showFacing);
            }
        }
    }

    //Get all availible hull on startup
    public void populateHullList()
    {
        // Hull size names in the same order as the sizes 8 through 38 in resizeCanvas.
        string[] betaFrigates = new string[]{
            "Frigate",
            "Destroyer",
            "Cruiser",
            "Heavy Cruiser",
            "Battle Cruiser",
            "Battleship",
            "Dreadnaught",
            "Mothership"
        };

        string[] actualHulls = betaFrigates;

        List<string> displayedHulls = new List<string>();

        LevelDictionary levelDictionary = Resources.Load<LevelDictionary>("ItemDictionary/Leveldictionary");
        PlayerController playerController = SaveManager.PlayerController();

        // The first size is always offered. Each later one is added only while its level entry
        // (items[i + 1]) is unlocked, and the first locked entry ends the list, so the options are
        // always a leading run of the names.
        displayedHulls.Add(actualHulls[0]);
        for (int i = 1; i < actualHulls.Length; i++)
        {
            PlayerLevel tempLevels = playerController.GetPlayerLevel(levelDictionary.items[i + 1], true);
            if (tempLevels.unlock)
            {
                displayedHulls.Add(actualHulls[i]);
            }
            else
            {
                break;
            }
        }

        shipSize.ClearOptions();
        shipSize.AddOptions(displayedHulls);
    }
}
