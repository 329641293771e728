/*
 * Toggles pause on Escape or the Start key binding, freezing time through Time.timeScale and
 * showing the pause graphic. quitGame ends the run by zeroing lives and destroying the player
 * ship.
 */
using UnityEngine;
using UnityEngine.UI;

public class pause : MonoBehaviour {

    public bool pauseState;
    /// <summary>
    /// A latch set after each toggle and cleared only when both keys are up, so a held key toggles
    /// once. It also stops the unpause block from undoing a pause made earlier in the same frame.
    /// </summary>
    private bool pauseRepeat;
    public GameObject pauseGraphic;
    public InputField textBlock;

    void Update() {
        KeyBinding pauseToggle = InputMap.GetKeyBinding(KeyAction.Start);
        if (Input.GetKey(KeyCode.Escape) || pauseToggle.GetKey()) {
            if (!pauseState && !pauseRepeat) {
                pauseGame();
                pauseRepeat = true;
            }
        }

        if (Input.GetKey(KeyCode.Escape) || pauseToggle.GetKey()) {
            if (pauseState && !pauseRepeat) {
                unpauseGame();
                pauseRepeat = true;
            }
        }

        if (!Input.GetKey(KeyCode.Escape) && !pauseToggle.GetKey()) {
            pauseRepeat = false;
        }
    }

    public void pauseGame() {
        Cursor.visible = true;
        pauseState = true;
        pauseGraphic.SetActive(true);
        Time.timeScale = 0;
    }

    public void unpauseGame() {
        Cursor.visible = false;
        pauseState = false;
        Time.timeScale = 1;
        pauseGraphic.SetActive(false);
    }

    public void quitGame() {
        GameObject oLevel = GameObject.Find("level");
        // Does nothing if no object named level exists. Otherwise it unpauses after destroying the
        // ship, so time runs again.
        if (oLevel != null) {

            // Updating Globals
            Globals.lives = 0;

            // Killing Player
            oLevel.GetComponent<sysControl>().lives = 0;
            oLevel.GetComponent<sysControl>().playerShip.GetComponent<shipFrame>().destroyShip();
            unpauseGame();
        }
    }







}
