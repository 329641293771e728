using System;
using System.IO;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.UI;

public class SaveDebugger : MonoBehaviour
{
  public SaveLoadController saveload_controller;
  public ItemDictionaryAbstract dictionary;
  private Text logTxt;
  private PlayerController player_controller;
  private ItemFactory item_factory;

  void Awake() {
    logTxt = this.GetComponent<Text>();
    player_controller = saveload_controller.GetComponent<PlayerController>();
    item_factory = ItemFactory.Instance;
  }

	// Use this for initialization
	void Start () {
	 logTxt.text = "Save not loaded";
	}

  /*
   * Saving and loading hooks
   * 
   * Mostly used for debugging, but can be used for loading screens if we require
   * Technically not too hard to display some loading screen progress bar or messages
   **/
  
  public void OnLoadStart() {
    logTxt.text = "Load start\n";
  }

  public void OnLoadEnd(SaveFile save) {
    logTxt.text += "Game file loaded [" + save.name + "]";
  }

  public void OnSaveStart(SaveFile save) {
    logTxt.text = "Saving game [" + save.name + "]\n";
  }

  public void OnSaveEnd(SaveFile save) {
    logTxt.text += "Game file saved [" + save.name + "]";
  }

  public void OnNewGameStart() {
    logTxt.text = "Creating new save file\n";
  }

  public void OnNewGameEnd(SaveFile save) {
    logTxt.text += "New game created [" + save.name + "]";
  }

  /**
   * Debugging helpers to add random in game stuff to our save file
   **/

  public void AddCredit(float amt) {
    player_controller.AddCredit(amt);

    Debug.Log("Player now has " + player_controller.player.credits + " credits");
  }

  // debug 
  public void AddRandomItem() {

    int randomItemIndex = UnityEngine.Random.Range(0, dictionary.ItemCount());
    int random_count = UnityEngine.Random.Range(1, 20);
    ItemDataInterface item = dictionary.Find(randomItemIndex);

    Debug.Log("Random index " + randomItemIndex.ToString());
    Debug.Log("Adding random item " + item.GetTitle() + " with quantity of " + random_count.ToString());

    player_controller.GetInventory().Add(item_factory.Create(item), random_count, false);
  }
}
