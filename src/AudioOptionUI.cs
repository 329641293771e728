/*
 * Drives an options panel. On Awake it gathers each OptionComponentAbstract child and sets the
 * endless-share checkbox from the "shareShips" pref. The save and reset handlers run through those
 * children and through the audio and gameplay controllers.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioOptionUI : MonoBehaviour {
  
  private OptionComponentAbstract[] formComponents;
  public SimpleCheckBox endlessbox;
  private void Awake() {
    formComponents = GetComponentsInChildren<OptionComponentAbstract>();
    
    // Any stored value other than 1 shows the box unchecked, including a missing key, which reads
    // as 0.
    if(PlayerPrefs.GetInt("shareShips") == 1){
      Debug.Log("checked");
      endlessbox.setCheck(true);
    }else
    {
      Debug.Log("unchecked");
      endlessbox.setCheck(false);
    }

  }

  public void resetTutorial(){
    PlayerPrefs.SetInt("TutorialStep", 0);
    PlayerPrefs.SetInt("ShipSelected", 0);
  }

  public void toggleEndlessShare()
  {
    int val = PlayerPrefs.GetInt("shareShips");
    if(val == 1){
        PlayerPrefs.SetInt("shareShips", 0);
    }else
    {
        PlayerPrefs.SetInt("shareShips", 1);
    }
  }
  
  public void OnSaveClick() {
    // When formComponents is null, nothing is saved, not even the controllers.
    if (formComponents == null) {
      return;
    }
    for (int i = 0; i < formComponents.Length; i ++) {
      formComponents[i].SaveSetting();
    }

    AudioOptionController.Save();
    GameplayOptionController.Save();
  }

  public void OnResetClick(){
    if(formComponents == null){
      return;
    }

    // Controller values are reset before each child's ResetSetting runs.
    AudioOptionController.ResetSetting();
    GameplayOptionController.ResetSetting();

    for(int i = 0; i < formComponents.Length; i++){
      formComponents[i].ResetSetting();
    }
  }

}
