using UnityEngine;
using UnityEngine.UI;

public class ShipInfo : MonoBehaviour {
  public Button takeOff;
  public void DisableTakeOff() {
    takeOff.interactable = false;
  }
  public void EnableTakeOff() {
    takeOff.interactable = true;
  }
  public void ToggleTakeOff() {
    takeOff.interactable = !takeOff.interactable;
  }
  public void isClicked() {
    if(takeOff.interactable == true) {
      //if this button is clicked and interactable then 
      //start the game
      MasterController.LoadSceneSingle(SceneIndex.LEVEL1);
    }
  }
}
