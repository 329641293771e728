/*
 * Loads the UI_HANGER scene through MasterController and stores -1 under the TutorialStep key in
 * PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.Events;

public class TutorialExit : MonoBehaviour {
	public void exit () {
        MasterController.LoadSceneSingle (SceneIndex.UI_HANGER);
		PlayerPrefs.SetInt ("TutorialStep", -1);
	}
}
