/*
 * Runs the level-select screen, where a map of LevelIndicators and a LevelGrid of tiles point at
 * the same selected level. Awake loads the level dictionary and the ship image, and may open an
 * intro dialog. Start renders the map, hands the grid the indicators' LevelData in the same order
 * and subscribes to both selection events. A selection on either side goes through
 * SetActiveIndicator, and TakeOff then picks a scene from the tutorial step or the selected
 * level's ID.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelController : MonoBehaviour {

  public shipStatus shipImage;
  private LevelDictionary levels;
  private LevelIndicatorMap map;
  private LevelIndicator currentIndicator;
  private LevelInfo info;
  private LevelGrid grid;
  private ShipInfo shipInfo;
  private List<LevelIndicator> indicators;
  private PlayerController playerController;
  public GameObject quitTutorial;
  public string scene;

  private void Awake() {
    levels = Resources.Load<LevelDictionary>("ItemDictionary/Leveldictionary");
    map = GetComponent<LevelIndicatorMap>();
    info = GetComponent<LevelInfo>();
    grid = GetComponent<LevelGrid>();
    shipInfo = GetComponent<ShipInfo>();
    shipImage.shipFilePath = OSController.ShipSavePath() + PlayerPrefs.GetString("ShipFile");
    shipImage.forceLoad();
    playerController = SaveManager.PlayerController();
    if (null == playerController) {
      Debug.LogError("Missing player controller");
    }
    // The intro dialog opens only when one of the two intro dialogs is unfinished and no tutorial
    // is running.
    if(!DialogManager.IsDialogComplete("CandaceIntro") || !DialogManager.IsDialogComplete("BrianIntro")){

            if(!TutorialController.IsTutorialActive()){
               DialogManager.OpenDialog("BruceIntro2");
            }
        }

    // Awake renders the map and selects the first indicator only when the map has no data yet, so
    // info and take-off state are set early. Start renders the map again either way.
    if (null == map.data) {
      map.data = levels.items;
      map.Render();
      indicators = map.GetLevelIndicators();
      OnLevelSelect(indicators[0]);
    }
  }

  public void ReplayBreifing(){
   
    if(currentIndicator != null){
         DialogManager.OpenDialog("BruceMission"+currentIndicator.levelData.GetID());
    }
  }

  private void Start() {
    map.data = levels.items;
    map.Render();
    indicators = map.GetLevelIndicators();
    // The data array keeps indicator order, so grid tiles are created in the same order as the
    // indicators.
    LevelData[] data = new LevelData[indicators.Count];
    for (int i = 0; i < indicators.Count; i ++) {
      LevelIndicator it = indicators[i];
      data[i] = it.levelData;
      it.onSelect.AddListener(OnLevelSelect);
    }
    grid.levels = data;
    grid.playerController = playerController;
    grid.Render();
    // Selecting a grid tile moves the map highlight to the indicator with the same ID.
    grid.onSelect.AddListener((LevelGrid grid, LevelGridTile selected) => {
      SyncIndicator(selected.data);
    });
  }
  public void BackToHanger() {
    if (!TutorialController.IsTutorialActive()) {
      MasterController.LoadSceneSingle(SceneIndex.UI_HANGER);
    }else {
         if(quitTutorial != null){
            quitTutorial.SetActive(true); 
         }
    }
  }
  public void TakeOff() {
   
   
    // During a tutorial the current step decides the scene; any step other than the three listed
    // loads nothing.
    if(TutorialController.IsTutorialActive()){

      switch(TutorialController.GetCurrentStep()){
        case TutorialController.TutorialStep.LEVEL:
        MasterController.LoadSceneSingle(SceneIndex.TUTORIAL);
        break;
        case TutorialController.TutorialStep.LEVEL2:
        MasterController.LoadSceneSingle(SceneIndex.TUTORIAL2);
        break;
        case TutorialController.TutorialStep.LEVEL3:
        MasterController.LoadSceneSingle(SceneIndex.TUTORIAL3);
        break;
      }

    }else if (currentIndicator != null) {
      
      // The scene name is "LEVEL" plus the ID, parsed into SceneIndex, so ID 7 gives LEVEL7, while
      // ID 10 goes to ENDLESS instead. Enum.Parse throws if no member has that name.
      if(currentIndicator.levelData.ID != 10){
      scene = "LEVEL" + currentIndicator.levelData.ID;
      MasterController.LoadSceneSingle((SceneIndex)System.Enum.Parse(typeof(SceneIndex), scene));
     
      }else
      {
         scene =  "ENDLESS";
         MasterController.LoadSceneSingle((SceneIndex)System.Enum.Parse(typeof(SceneIndex), scene));
      }
      
    }
  }

  private void SyncIndicator(LevelData data) {
    for (int i = 0; i < indicators.Count; i ++) {
      LevelIndicator current = indicators[i];
      // Each indicator with a matching ID is activated; with no match the selection stays as it
      // was.
      if (data.ID != current.levelData.ID) {
        continue;
      }
      SetActiveIndicator(current);
    }
  }

  private void SyncGridTile(LevelData data) {
    grid.SetActiveLevel(data);
  }

  private void OnLevelSelect(LevelIndicator indicator) {
    // Picking the current indicator again does nothing, so the grid is not synced a second time.
    if (currentIndicator == indicator) {
      return;
    }
    SetActiveIndicator(indicator);
    SyncGridTile(indicator.levelData);
  }

  private void SetActiveIndicator(LevelIndicator indicator) {
    // All indicators are switched off first so that only the new one stays lit. Take-off is then
    // enabled only when the player has unlocked that level.
    OffIndicators();
    currentIndicator = indicator;
    currentIndicator.On();
    info.UpdateLevel(currentIndicator.levelData);
    if (playerController.IsLevelUnlock(currentIndicator.levelData)) {
      shipInfo.EnableTakeOff();
    } else {
      shipInfo.DisableTakeOff();
    }
  }

  private void OffIndicators() {
    for (int i = 0; i < indicators.Count; i ++) {
      indicators[i].Off();
    }
  }


  /// <summary>
  /// Loads the scene named in scene asynchronously, yielding each frame until it is done, then
  /// tells LoadingController loading is finished. Must run as a coroutine after scene has been set,
  /// as TakeOff does.
  /// </summary>
  public IEnumerator LoadNewScene()
    {
        // Start an asynchronous operation to load the selected scene.
        AsyncOperation async = SceneManager.LoadSceneAsync(scene,LoadSceneMode.Single);
      Debug.Log("--------------------------------------Start loading");

        // While the asynchronous operation to load the new scene is not yet complete, continue waiting until it's done.
        while (!async.isDone)
        {
            yield return null;
        }
      Debug.Log("--------------------------------------close loading");
       LoadingController.loadingDone();
    }

}
