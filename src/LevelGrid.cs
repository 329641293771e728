/*
 * Builds one tile per LevelData under the grid object and unselects the others whenever one tile
 * becomes active. Render instantiates the tiles, listens to each tile's selection event and then
 * applies lock state from the player's progress. A click reaches OnSelect, which selects the tile
 * and raises onSelect. SetActiveLevel selects by level ID without raising onSelect, so other code
 * can sync the grid without the event bouncing back.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class LevelGrid : MonoBehaviour {

  public class OnTileSelect : UnityEvent<LevelGrid, LevelGridTile> {}

  public GameObject tilePrefab;
  public GameObject grid;
  public LevelData[] levels;
  public PlayerController playerController;
  private LevelGridTile _activeTile;
  public LevelGrid.OnTileSelect onSelect = new LevelGrid.OnTileSelect();
  private List<GameObject> gridItems;

  public void Render() {
    if (null == tilePrefab || null == grid) {
      Debug.LogError("Missing tile prefab or grid");
      return;
    }
    // With no levels, nothing is built and gridItems is left as it was.
    if (levels == null || levels.Length == 0) {
      return;
    }
    gridItems = new List<GameObject>(levels.Length);
    for (int i = 0; i < levels.Length; i ++) {
      GameObject instance = CreateLevelPrefab(levels[i]);
      LevelGridTile tile = instance.GetComponent<LevelGridTile>();
      tile.onSelectStateChange.AddListener(OnSelect);
      gridItems.Add(instance);
    }
    CheckPlayerData();
  }

   public void CheckPlayerData() {
    if (null == playerController) {
      return;
    }
    Debug.Log("[CHECK] player data");

    // At tutorial step 1 only the first tile is unlocked and the rest are locked, though
    // GetPlayerLevel is still called for each tile. Otherwise each tile follows its
    // PlayerLevel.unlock flag.
    if (PlayerPrefs.GetInt("TutorialStep") == 1) {
      for (int i = 0; i < gridItems.Count; i ++) {
        GameObject instance = gridItems[i];
        LevelGridTile tile = instance.GetComponent<LevelGridTile>();
        playerController.GetPlayerLevel(tile.data, true);
        
        if(i == 0){
          tile.Unlock();
        }else{
          tile.Lock();
        }
      }
    }else
    {
      for (int i = 0; i < gridItems.Count; i ++) {
        GameObject instance = gridItems[i];
        LevelGridTile tile = instance.GetComponent<LevelGridTile>();
        PlayerLevel level = playerController.GetPlayerLevel(tile.data, true);
        if (level.unlock) {
         tile.Unlock();
        } else {
         tile.Lock();
        }
      }

    }
  }

  private void OnSelect(bool state, LevelGridTile tile) {
    // Deselect events and repeat clicks on the active tile are ignored, so onSelect fires only
    // when the active tile changes.
    if (!state) {
      return;
    }
    if (tile == activeTile) {
      return;
    }
    SetActiveTile(tile);
    onSelect.Invoke(this, tile);
  }

  public void SetActiveTile(LevelGridTile tile) {
    // The other tiles are unselected before the new one is marked, so the active tile itself is
    // never reset.
    UnselectOtherTiles(tile);
    activeTile = tile;
    activeTile.ButtonSelect();
  }

  public void SetActiveLevel(LevelData data) {
    for (int i = 0; i < gridItems.Count; i ++) {
      GameObject item = gridItems[i];
      LevelGridTile tile = item.GetComponent<LevelGridTile>();
      // Matches on GetID and selects each tile with that ID; with no match nothing changes.
      if (data.GetID() != tile.data.GetID()) {
        continue;
      }
      SetActiveTile(tile);
    }
  }

  public LevelGridTile activeTile {
    get {
      return _activeTile;
    }
    private set {
      _activeTile = value;
    }
  }

  private void UnselectOtherTiles(LevelGridTile activeTile) {
    for (int i = 0; i < gridItems.Count; i ++) {
      GameObject instance = gridItems[i];
      LevelGridTile tile = instance.GetComponent<LevelGridTile>();
      if (tile == activeTile) {
        continue;
      }
      tile.UnSelect();
    }
  }

  private GameObject CreateLevelPrefab(LevelData data) {
    GameObject instance = GameObject.Instantiate<GameObject>(tilePrefab, grid.transform, false);
    LevelGridTile tile = instance.GetComponent<LevelGridTile>();
    // Names the instance by ID and title, for example "Level tile[3] : " followed by the title, as
    // seen in the scene hierarchy.
    instance.name = "Level tile[" + data.GetID() + "] : " + data.GetTitle();
    tile.data = data;
    return instance;
  }
}
