/*
 * endTutorial leaves tutorial mode through TutorialController and then loads SceneIndex.UI_HANGER
 * in Single mode, which replaces the loaded scenes.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TutorialSequencer : MonoBehaviour {
    public void StartTutorial() {
    }

    public void endTutorial() {
        TutorialController.ExitTutorial();
        MasterController.LoadScene(SceneIndex.UI_HANGER, LoadSceneMode.Single);
    }
}
