/*
 * Drives the hangar screen. On wake it restores normal time, resets the shop navigation state and
 * opens the BruceIntro dialog, unless the tutorial is active or either intro variant is already
 * complete. Its button handlers read PlayerPrefs values set elsewhere (ShipValid, InvalidNotice,
 * TutorialStep and ShipSelected). From these they route to level select, the shop or the title
 * screen, or they blank the selected ship's save file.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/**
 * The main controller for the hangar scene.
 */
public class HangerController : MonoBehaviour {

    public GameObject shipPanelPrefab;
    public GameObject shipPanelEmptyPrefab;
    public GameObject shipErrorPanel;
    public UnityEngine.UI.Text errorNotice;
    public GameObject quitTutorial;
    public GameObject deleteConfirm;
    public shipSelect[] panels;

    private void Awake() {
        PlayerPrefs.SetInt("ShopNavState", 0);
        // Undoes a timeScale of 0 left behind by pause.pauseGame, so the hangar's own time-based
        // behaviour runs normally.
        Time.timeScale = 1f;
        if (TutorialController.IsTutorialActive()) {
            //Tutorial Mode
        } else if (!DialogManager.IsDialogComplete("BruceIntro") &&
            !DialogManager.IsDialogComplete("BruceIntro_ex")) {
            DialogManager.OpenDialog("BruceIntro");
        }
    }
    // Use this for initialization
    private void Start() {
        var dialogs = SaveManager.PlayerController().player.dialogProgression;
    }

    public void LoadLevelSelect() {
        // A TutorialStep of 1 routes to the tutorial level select and any other value to the
        // normal one. Both paths need ShipValid to be 1 or the ALLOW_INVALID_SHIPS cheat enabled;
        // otherwise the stored InvalidNotice text is shown in the error panel and no scene loads.
        CheatController cheats = FindObjectOfType<CheatController>();
        bool allowInvalid = cheats != null && cheats.IsCheatEnabled(CheatIndex.ALLOW_INVALID_SHIPS);
        if (PlayerPrefs.GetInt("TutorialStep") == 1) {
            if (PlayerPrefs.GetInt("ShipValid") == 1 || allowInvalid) {
                //Ship is valid
                MasterController.LoadSceneSingle(SceneIndex.UI_LEVEL_SELECT_TUTORIAL);
            } else {
                // Ship not valid, display warning
                errorNotice.text = PlayerPrefs.GetString("InvalidNotice");
                shipErrorPanel.SetActive(true);
            }
        } else {
            if (PlayerPrefs.GetInt("ShipValid") == 1 || allowInvalid) {
                //Ship is valid
                MasterController.LoadSceneSingle(SceneIndex.UI_LEVEL_SELECT);
            } else {
                // Ship not valid, display warning
                errorNotice.text = PlayerPrefs.GetString("InvalidNotice");
                shipErrorPanel.SetActive(true);
            }
        }
    }

    public void LoadShop() {
        MasterController.LoadSceneSingle(SceneIndex.UI_SHOP_MENU);
    }

    /**
     * Switch back to the Title scene.
     */
    public void BackToTitle() {
        // Leaves straight away when the tutorial step is -1 or 0, or when no quit panel is
        // assigned. Otherwise the quit panel is shown and the player must confirm there.
        if (PlayerPrefs.GetInt("TutorialStep") == -1 || PlayerPrefs.GetInt("TutorialStep") == 0 || quitTutorial == null) {
            MasterController.LoadSceneSingle(SceneIndex.TITLE_SCREEN);
        } else if (quitTutorial != null) {
            quitTutorial.SetActive(true);
        }
    }

    /**
     * Delete the specified ship.
     */
    public void deleteShip() {
        FileInput blankShip = new FileInput();
        FileInput ship = new FileInput();
        // Blanks the selected ship by copying the contents of Blank.json over the blueprint file
        // at index ShipSelected. It then resets that panel's render so the slot matches the
        // emptied file.
        blankShip.getFile(OSController.DefaultShipsPath() + "/Blank.json");
        string emptyContents = blankShip.FileContents;
        PlayerController playercontrol = SaveManager.PlayerController();
        ship.getFile(OSController.ShipSavePath() + playercontrol.player.blueprints[PlayerPrefs.GetInt("ShipSelected")]);
        ship.writeFile(emptyContents);
        panels[PlayerPrefs.GetInt("ShipSelected")].shipRender.reset();
    }


}
