/*
 * Runs the shop menu. Awake loads the shop and inventory UI scenes additively and opens at most
 * one intro dialog, chosen by tutorial step or by which dialogs are complete. Buy and Sell open
 * the matching screen. Back leaves only when the tutorial is not running or has reached step 7.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ShopMenuController : MonoBehaviour
{
	Scene shopScene;
	Scene inventoryScene;
	ShopController shopController;
	SellController sellController;
	public GameObject quitTutorial;

	private void Awake()
	{
		MasterController.LoadSceneAdditive (SceneIndex.UI_SHOP);
		MasterController.LoadSceneAdditive (SceneIndex.UI_INVENTORY);
		Debug.Log (PlayerPrefs.GetInt ("TutorialStep"));
		// Tutorial step 3 shows the menu dialog and advances to 4. The shop and sell screens take
		// the tutorial on from step 4.
		if (PlayerPrefs.GetInt ("TutorialStep") == 3) {
			DialogManager.OpenDialog ("ShopMenu");
			PlayerPrefs.SetInt ("TutorialStep", 4);
		} else if (DialogManager.IsDialogComplete ("CandaceIntro") == false) {
			DialogManager.OpenDialog ("CandaceIntro");
		} else if (DialogManager.IsDialogComplete ("BrianPartDrop1") == true && DialogManager.IsDialogComplete ("CandaceNewPart") == false) {
			DialogManager.OpenDialog ("CandaceNewPart");
		}
		shopController = FindObjectOfType<ShopController> ();
		sellController = FindObjectOfType<SellController> ();

		var inventory = SaveManager.InventoryController();
		var stacks = inventory.GetItemStacks ();
	}

	void Start () 
	{

	}

	public void Buy()
	{
		// Searches again when Awake found no controller, for example if the additively loaded
		// scene was not ready yet.
		if (null == shopController) {
			shopController = FindObjectOfType<ShopController> ();
		}
		shopController.Open ();
	}

	public void Sell()
	{
		if (null == sellController) {
			sellController = FindObjectOfType<SellController> ();
		}
		sellController.Open ();
	}

	public void Back()
	{
		// Steps -1 and 7 allow leaving; ShopNavState 0 returns to the hangar scene, and any other
		// value returns to the editor scene. During any other step the quit-tutorial object is
		// shown instead.
		if (PlayerPrefs.GetInt ("TutorialStep") == -1 || PlayerPrefs.GetInt ("TutorialStep") == 7) {
			if (PlayerPrefs.GetInt ("ShopNavState", 0) == 0) {
				MasterController.LoadSceneSingle (SceneIndex.UI_HANGER);
			} else {
				MasterController.LoadSceneSingle (SceneIndex.UI_EDITOR);	
			}
		} else if (quitTutorial != null) {
			quitTutorial.SetActive (true);
		}
	}
}
