/*
 * One hangar slot for a saved ship blueprint. On Start it takes the blueprint at selectedID from
 * the player's list, points a shipStatus renderer at that file under the ship save path, and
 * forces a load. Selection is shared through the PlayerPrefs keys "ShipSelected", "ShipFile",
 * "ShipValid" and "InvalidNotice". LateUpdate watches ShipSelected, so the matching slot selects
 * itself once: it clears neighbours' markers, stores validity and shows the renderer's stats and
 * icons. The edit and delete buttons select the slot first, so the next scene or confirmation acts
 * on this ship.
 */
using UnityEngine;
using UnityEngine.UI;


public class shipSelect : MonoBehaviour
{
    /// <summary>
    /// Index into the player's blueprints, and the value stored under "ShipSelected".
    /// </summary>
    public int selectedID;
    public GameObject selectedGraphic;
    public GameObject selectedGraphicBad;
    public shipSelect[] neightbours;
    public shipStatus shipRender;
    tracking analytic;
    public string shipPath;
    /// <summary>
    /// Latch that makes setSelected run once each time this slot becomes the selected one, not
    /// every frame.
    /// </summary>
    public bool selectState;
    public Text cpuOut;
    public Text powerOut;
    public Text thrustOut;
    public Text manouveringOut;
    public GameObject radarIcon;
    public GameObject shieldIcon;
    public GameObject bombIcon;
    public GameObject plasmaIcon;
    public GameObject rocketIcon;
    public GameObject laserIcon;
    public GameObject flakIcon;
    public GameObject orbIcon;
    void Start()
    {
        analytic = GetComponent<tracking>();

        var p = SaveManager.PlayerController();

        // selectedID must be a valid index into the blueprint list; the entry is appended directly
        // to the save path.
        shipPath = p.player.blueprints[selectedID];
        shipRender.shipFilePath = OSController.ShipSavePath() + shipPath;
        shipRender.forceLoad();
    }

    public void setSelected() //sets the ship as selected and builds it.
    {
        //disable graphics on every other
        for (int n = 0; n < neightbours.Length; n++)
        {
            // Clears both the valid and invalid markers on every neighbour slot.
            neightbours[n].selectedGraphic.SetActive(false);
            neightbours[n].selectedGraphicBad.SetActive(false);
        }
        //update playerPrefs
        PlayerPrefs.SetInt("ShipSelected", selectedID);
        PlayerPrefs.SetString("ShipFile", shipPath);
        // Validity is read from the renderer, so the ship must have been loaded first.
        if (shipRender.validDesign == true)
        {
            PlayerPrefs.SetInt("ShipValid", 1); //save it as valid
            selectedGraphic.SetActive(true);
        }
        else
        {
            PlayerPrefs.SetInt("ShipValid", 0);
            // The renderer's notice is stored alongside the invalid flag.
            PlayerPrefs.SetString("InvalidNotice", shipRender.shipNotice);
            selectedGraphicBad.SetActive(true);
        }

        showStats();
    }

    // LateUpdate is called once per frame, after the ship render has built its stats
    public void LateUpdate()
    {
        // PlayerPrefs.GetInt returns 0 when the key is missing, so slot 0 selects itself by
        // default. A slot that loses selection resets its latch, so selecting it again triggers
        // setSelected again.
        if (selectedID == PlayerPrefs.GetInt("ShipSelected") && selectState == false)
        {
            selectState = true;
            setSelected();
        }
        else if (selectedID != PlayerPrefs.GetInt("ShipSelected"))
        {
            selectState = false;
        }
    }
    public void editShip()
    {
        setSelected();

        // The selection is written to PlayerPrefs before the editor scene loads.
        MasterController.LoadSceneSingle(SceneIndex.UI_EDITOR);
    }
    public void showStats()
    {
        cpuOut.text = "" + shipRender.cpu;
        powerOut.text = "" + shipRender.power;
        thrustOut.text = "" + shipRender.thrust;
        manouveringOut.text = "" + shipRender.manouvering;

        //check for radar
        if (shipRender.isRadar == true)
        {
            radarIcon.SetActive(true);
        }
        else
        {
            radarIcon.SetActive(false);
        }
        //check for shield
        if (shipRender.isShield == true)
        {
            shieldIcon.SetActive(true);
        }
        else
        {
            shieldIcon.SetActive(false);
        }
        //check for bomb
        if (shipRender.isBomb == true)
        {
            bombIcon.SetActive(true);
        }
        else
        {
            bombIcon.SetActive(false);
        }
        //check for plasma
        if (shipRender.isPlasma == true)
        {
            plasmaIcon.SetActive(true);
        }
        else
        {
            plasmaIcon.SetActive(false);
        }
        //check for rocket
        if (shipRender.isRocket == true)
        {
            rocketIcon.SetActive(true);
        }
        else
        {
            rocketIcon.SetActive(false);
        }
        //check for orb
        if (shipRender.isOrb == true)
        {
            orbIcon.SetActive(true);
        }
        else
        {
            orbIcon.SetActive(false);
        }
        //check for laser
        if (shipRender.isLaser == true)
        {
            laserIcon.SetActive(true);
        }
        else
        {
            laserIcon.SetActive(false);
        }
        //check for flak
        if (shipRender.isFlak == true)
        {
            flakIcon.SetActive(true);
        }
        else
        {
            flakIcon.SetActive(false);
        }

    }

    public void deleteButton()
    {
        setSelected(); // make sure we delete the right ship
        // Expects a HangerController on this slot's grandparent; its delete confirmation then acts
        // on the ship just selected.
        transform.parent.parent.gameObject.GetComponent<HangerController>().deleteConfirm.SetActive(true);
    }
}
