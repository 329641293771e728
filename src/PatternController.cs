/*
 * Editor screen for enemy wave patterns. Start reads every .ship JSON file in the ship content
 * folder into parallel name, content and path arrays and fills the ship dropdown. Nav points are
 * edited through NavCoord rows, and updateCoords copies row values back before rebuilding the
 * rows. addwave spawns ships from the selected design in a formation, each with an aiController
 * filled from the form, while GenerateJson turns the same form into JSON text.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;
using System.IO;

using UnityEngine.UI;

public class PatternController : MonoBehaviour
{
    public JSONNode[] designs;
    public GameObject BlankShip;

    public GameObject smallIndicator;

    private DirectoryInfo fileCtrl;
    private FileInfo[] folderContents;
    /// <summary>
    /// These arrays are sized to the file count but filled only for files that parse. Entries are
    /// packed from index 0, so dropdown option n matches entry n and trailing slots stay null.
    /// </summary>
    private string[] fileNames;
    private string[] fileContents;
    private string[] filePath;

    /// <summary>
    /// Base height for waves, set to 65 in Start; addwave adds each pattern's z offset to it as y.
    /// </summary>
    private float lastYPlacement;
    
    public Dropdown shipList;
    public shipStatus shipPreview;
    public Dropdown shipCount;

    public GameObject coordScroll;

    public InputField stepDurationUI;
    public SimpleCheckBox loop;
    public InputField loopOffset;
    public InputField activationDistance;

    public InputField manuveringOverride;
    public InputField weightOverride;
    public InputField capacitorOverride;
    public InputField thrustOverride;
    public InputField shieldOverride;

    public int shipSelected;

    private bool firstRun;

    public Vector2[] navPoints;
    public List<int> shootSteps;
    public int followSteps;

    public GameObject coordEntry;
    public GameObject[] coordUIList;

    public shipFrame[] ships;

    void Start()
    {
        fileCtrl = new DirectoryInfo(OSController.ShipContentPath());
        folderContents = fileCtrl.GetFiles("*.ship");

        fileNames = new string[folderContents.Length];
        fileContents = new string[folderContents.Length];
        filePath = new string[folderContents.Length];

        int i = 0;
        FileInput input = new FileInput();
        List<string> optionList = new List<string>();
        foreach (FileInfo file in folderContents)
        {
            // One FileInput is reused for all files; releaseFile is called on both branches once
            // FileContents has been used.
            input.getFile(OSController.ShipContentPath() + "/" + file.Name);

            Debug.Log(input.FileContents);

            filePath[i] = OSController.ShipContentPath() + "/" + file.Name;

            var N = JSON.Parse(input.FileContents);
            // On a failed parse i is not advanced, so the next file overwrites this path slot and
            // the three arrays stay aligned with the dropdown options.
            if (N != null)
            {
                fileNames[i] = N["name"].Value;
                optionList.Add(N["name"].Value);
                fileContents[i] = input.FileContents;
                Debug.Log(fileNames[i]);

                input.releaseFile();
                i++;
            }
            else
            {
                input.releaseFile();
                Debug.LogWarning(file.Name + " - missing");
            }
        }

        shipList.AddOptions(optionList);

        SelectShip();
        lastYPlacement = 65.0f;
    }

    public void SelectShip()
    {
        shipSelected = shipList.value;
        shipPreview.shipFilePath = filePath[shipList.value];
        shipPreview.reset();
    }

    
    public void AddCoord()
    {
        if (navPoints != null && navPoints.Length > 0)
        {
            Vector2[] ta = new Vector2[navPoints.Length + 1];
            for (int i = 0; i < navPoints.Length; i++)
            {
                ta[i] = navPoints[i];
            }
            ta[navPoints.Length] = new Vector2(0, 0);
            navPoints = ta;
        }
        else
        {
            Vector2[] ta = new Vector2[1];
            ta[0] = new Vector2(0, 0);
            navPoints = ta;
        }

        // updateCoords first reads back the existing rows, so typed values survive; the new last
        // point has no row yet and stays (0,0).
        updateCoords();
    }

    public void RemoveCoord()
    {
        if (navPoints != null && navPoints.Length > 0)
        {   
            // The last point is dropped. Its row is never read back, because updateCoords only
            // reads rows whose index is below the new length.
            Vector2[] ta = new Vector2[navPoints.Length - 1];
            for (int i = 0; i < navPoints.Length -1; i++)
            {
                ta[i] = navPoints[i];
            }
            navPoints = ta;
        }
        else
        {
            Vector2[] ta = new Vector2[0];
            navPoints = ta;
        }

        updateCoords();
    }

    public void clearCoords()
    {
        if (coordUIList != null && coordUIList.Length > 0)
        {
            for (int i = 0; i < coordUIList.Length; i++)
            {
                Destroy(coordUIList[i]);
            }
        }

        coordUIList = new GameObject[0];
    }

    public void updateCoords()
    {
        // Both lists are refreshed from the rows before clearCoords destroys them; otherwise edits
        // would be lost.
        shootSteps = new List<int>();
        if (navPoints != null && navPoints.Length > 0)
        {
            for (int i = 0; i < coordUIList.Length; i++)
            {
                // Rows beyond navPoints, left after RemoveCoord, are skipped so no write goes past
                // the shortened array.
                if (i < navPoints.Length)
                {
                    navPoints[i] = coordUIList[i].GetComponent<NavCoord>().getPoint();

                    if (coordUIList[i].GetComponent<NavCoord>().checkBox.getCheck())
                    {
                        shootSteps.Add(i);
                    }
                }
            }
        }

        // All rows are destroyed and rebuilt. NavCoord.set gets each index, its point and whether
        // it is in shootSteps, so the check box is restored.
        clearCoords();

        if (navPoints != null && navPoints.Length > 0)
        {
            coordUIList = new GameObject[navPoints.Length];

            for (int i = 0; i < navPoints.Length; i++)
            {
                coordUIList[i] = (GameObject)Instantiate(coordEntry);
                coordUIList[i].transform.SetParent(coordScroll.transform);
              
                coordUIList[i].GetComponent<NavCoord>().set(i, navPoints[i], shootSteps.Contains(i), this);
            }
        }
    }

    void Update()
    {
    }

    /// <summary>
    /// Builds JSON by concatenation. navPoints become one x,y string and shootSteps one index
    /// string, each with a trailing comma, so points (1,2),(3,4) give 1,2,3,4,. activationDistance
    /// and loopOffset go through Parse, which throws on non-numeric text.
    /// </summary>
    public string GenerateJson()
    {
        string json = "{\n";
        json += "\"activationDistance\" : " + float.Parse(activationDistance.text) + ",\n";
        json += "\"loop\" : " + ((loop.getCheck()) ? 1 : 0) + ",\n";
        json += "\"loopOffset\" : " + int.Parse(loopOffset.text) + ",\n";

        string nav = string.Empty;
        if (navPoints != null && navPoints.Length > 0)
        {
            for (int i = 0; i < navPoints.Length; i++)
            {
                nav += navPoints[i].x + "," + navPoints[i].y + ",";
            }
        }

        string shoot = string.Empty;
        if (shootSteps != null && shootSteps.Count > 0)
        {
            for (int i = 0; i < shootSteps.Count; i++)
            {
                shoot += shootSteps[i] + ",";
            }
        }

        json += "\"navPoints\" : \"" + nav + "\",\n";
        json += "\"shootSteps\" : \"" + shoot + "\",\n";
        // stepDuration and the five overrides are inserted exactly as typed, without parsing.
        json += "\"stepDuration\" : " + stepDurationUI.text + ",\n";

        json += "\"weight\" : " + weightOverride.text + ",\n";
        json += "\"capacitor\" : " + capacitorOverride.text + ",\n";
        json += "\"thrust\" : " + thrustOverride.text + ",\n";
        json += "\"maneuvering\" : " + manuveringOverride.text + ",\n";
        json += "\"shield\" : " + shieldOverride.text + "\n";
        


        json += "}";
        return json;
    }

    public void toClipboard()
    {
        GUIUtility.systemCopyBuffer = GenerateJson();
    }


    /// <summary>
    /// Spawns one wave. The count comes from the dropdown and the formation from the count; each
    /// ship gets its pattern offset plus the same path, shoot steps and settings from the form.
    /// </summary>
    public void addwave()
    {
        JSONNode ship = pickShip();
        int count = pickShipCount(ship);
        int pattern = pickPattern(count);
        int ai = pickAI(pattern);

        float[] targetx;
        float[] targetz;

        float x = 0;
        float z = 0;

        Vector3[] nav = new Vector3[0];
        int[] shootSteps = new int[0];
        int loopOffest = 0;
        float stepDelay = 0.0f;
        bool loop = false;
        float height = lastYPlacement;
        

        targetx = new float[count];
        targetz = new float[count];

        if (ships != null && ships.Length > 0)
        {
            foreach (shipFrame sFrame in ships)
            {
                sFrame.destroyShip();
            }
        }

        for (int i = 0; i < count; i++)
        {
            switch (pattern)
            {
                // Integer count/2 centres the group on x. With count 3, pattern 0 gives x = -25,
                // 0, 25 and z = 15, 0, 15, so the middle ship sits 15 lower than the outer two.
                case 0: z = Mathf.Abs(i - count / 2) * 15; x = (i - count / 2) * 25; break;
                case 1: z = i * 35; x = 0; break;
                case 2: z = 0; x = (i - count / 2) * 25; break;
                case 3: z = i * 25; x = (i - count / 2) * 25; break;
                // Pattern 4 mirrors pattern 3 in z: with count 3, z = 75, 50, 25 as i rises.
                case 4: z = i * -25 + count * 25; x = (i - count / 2) * 25; break;
                case 5: z = i * 15; x = 0; break;
                case 6: x = 0; x = 0; break;
            }
            // Path and settings do not depend on i, so every ship gets the same values; each
            // Vector2 becomes a Vector3 with z 0 through Unity's implicit conversion.
            if (navPoints != null && navPoints.Length > 0)
            {
                Vector3[] tNav = new Vector3[navPoints.Length];
                for (int n = 0; n < navPoints.Length; n++)
                {
                    tNav[n] = navPoints[n];
                }
                nav = tNav;
            }
            else
            {
                nav = new Vector3[0];
            }

            if (this.shootSteps != null && this.shootSteps.Count > 0)
            {
                shootSteps = this.shootSteps.ToArray();
            }
            loop = this.loop.getCheck();
            stepDelay = float.Parse(stepDurationUI.text);
            loopOffest = int.Parse(loopOffset.text);

            targetx[i] = x;
            targetz[i] = z;
            
        }
        ships = new shipFrame[count];

        for (int i = 0; i < count; i++)
        {
            // The pattern's z offset is added to height as y; the two-argument Vector3 leaves z at
            // 0.
            shipFrame sControl = ((GameObject)Instantiate(BlankShip, new Vector3(targetx[i], height + targetz[i]), Quaternion.identity)).GetComponent<shipFrame>();
            
            JSONNode node = ship;
            sControl.gridSize = node["gridSize"].AsInt;
            sControl.gridString = node["gridString"].Value;
            sControl.systemString = node["systemString"].Value;
            sControl.colorString = node["colorString"].Value;
            sControl.mirrorString = node["mirrorString"].Value;
            sControl.rotationString = node["rotationString"].Value;
            sControl.weaponString = node["weaponString"].Value;
            
            aiController ai3D = sControl.gameObject.AddComponent<aiController>();
            ai3D.indicator = smallIndicator;  
            ai3D.navSteps = nav;
            ai3D.shootSteps = shootSteps;
            ai3D.loop = loop;
            ai3D.stepDuration = stepDelay;
            ai3D.loopOffset = loopOffest;
            ai3D.moveActivationDistance = float.Parse(activationDistance.text);
            ai3D.manouvering = float.Parse(manuveringOverride.text);
            ai3D.weight = float.Parse(weightOverride.text);
            ai3D.energyRecharge = float.Parse(capacitorOverride.text);
            ai3D.thrust = float.Parse(thrustOverride.text);
            ai3D.shieldHP = float.Parse(shieldOverride.text);
            ships[i] = sControl.GetComponent<shipFrame>();
        }
    }

    public JSONNode pickShip()
    {
        return JSON.Parse(fileContents[shipSelected]);
    }

    /// <summary>
    /// Returns the ship count dropdown index plus one, so option 0 means one ship.
    /// </summary>
    public int pickShipCount(JSONNode design)
    {
        int count;

        int gridsize = design["gridSize"].AsInt;

        if (gridsize < 12)
        {
            count = UnityEngine.Random.Range(2, 6);
        }
        else
        {
            if (gridsize < 22)
            {
                count = UnityEngine.Random.Range(1, 4);
            }
            else
            {
                if (gridsize < 28)
                {
                    count = UnityEngine.Random.Range(1, 2);
                }
                else
                {
                    count = 1;
                }
            }
        }
        
        return shipCount.value + 1;
    }

    /// <summary>
    /// Picks a formation by group size. One ship always gets 6 and two ships get 1 to 5. Three
    /// ships get 0, 2, 3 or 4, and more get 0, 2, 3, 4 or 5, since a roll of 1 is swapped for 0 or
    /// 2; only pairs use pattern 1.
    /// </summary>
    public int pickPattern(int shipcount)
    {
        int pattern;
        switch (shipcount)
        {
            case 1:
                pattern = 6;
                break;

            case 2:
                pattern = UnityEngine.Random.Range(0, 5) + 1;
                break;

            case 3:
                pattern = UnityEngine.Random.Range(0, 5);
                if (pattern == 1)
                {
                    pattern = UnityEngine.Random.Range(0, 2) == 1 ? 0 : 2;
                }
                break;

            default:
                pattern = UnityEngine.Random.Range(0, 6);
                if (pattern == 1)
                {
                    pattern = UnityEngine.Random.Range(0, 2) == 1 ? 0 : 2;
                }
                break;
        }
        return pattern;
    }

    public int pickAI(int pattern)
    {
        return UnityEngine.Random.Range(0, 4);
    }
}
