/*
 * Returns to the title screen by loading it as a single scene when Back is called.
 */
using UnityEngine;

public class OptionController : MonoBehaviour {


	public void Back () {
		MasterController.LoadSceneSingle (SceneIndex.TITLE_SCREEN);
	}
}
