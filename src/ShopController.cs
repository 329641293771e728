/*
 * Runs the buy screen. Awake builds one tab per tag from the tag map's item lists, filtered to
 * items the player may buy. After the first frame it renders the grid and copies owned quantities
 * onto the stubs. The quantity popup limits single-purchase items to 1. A submit checks credits,
 * merges the new item into the inventory, subtracts the cost, saves, and then syncs the stubs
 * again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class ShopController : ShopEventAbstract
{
	public ItemUIMap uiMap;

	private ItemUIRenderer itemUIRenderer;
	private GameObject itemUI;

	private InventoryController inventoryController;
	private PlayerController playerController;
	private SaveLoadController saveLoadController;

	private bool hasPopupEvents;
	// Stays true unless a locked item is of type system, is equipment with an ID outside 17 to 18,
	// or is a hull with an ID outside 148 to 168, under any of the tags FilterItems is given.
	private bool allBlocks = true;
	private bool isApplicationQuitting;

	private void Awake() {
		playerController = SaveManager.PlayerController ();
		saveLoadController = SaveManager.SaveController ();
		inventoryController = SaveManager.InventoryController ();

		TagItemMap tagMap = ItemFactory.Instance.tagMap;

		List<Tag> tags = ItemFactory.Instance.tagMap.tags.GetTags ();

		itemUI = uiMap.CreateItemUI (GetComponentInParent<Canvas> ().transform);
		itemUIRenderer = itemUI.GetComponent<ItemUIRenderer> ();

		for (var i = 0; i < tags.Count; ++i) {
			var tag = tags[i];
			var items= tagMap.GetItems (tag);
			// Tags with no items get no tab. Each remaining tab holds only the items that pass
			// FilterItems.
			if (items == null || items.Count == 0) {
				continue;
			} 
			itemUIRenderer.AddTab (tag.NiceName (), FilterItems(items));
		}
		if (allBlocks) {
			Debug.Log ("ALL_BLOCKS");
			AchievementManager.BroadcastUnlock (AchievementIndex.ALL_BLOCKS);
		}
		itemUIRenderer.OnRenderComplete (OnGridRenderComplete);
	}

	private void OnApplicationQuit()
	{
		isApplicationQuitting = true;
	}

	private void OnDestroy() {
		if (isApplicationQuitting) {
			return;
		}
	}

	/// <summary>
	/// Copies each owned stack onto the shop stub that is currently active for the same item, so
	/// the stub can show how many the player holds. Items that have no active stub, or a stub
	/// without an ItemStubController, are skipped.
	/// </summary>
	private void SyncWithInventory()
	{
		Debug.Log ("[SHOP CONTROLLER] Syncing with inventory");
		var slots = inventoryController.GetSlots ();
		for (int i = 0; i < slots.Count; ++i) {
			var slot = slots [i];
			if (slot.IsEmpty()) {
				continue;
			}
			var data = slot.GetItemData ();
			var go = itemUIRenderer.FindActiveItemStub (data);
			if (null == go) {
				continue;
			}
			var stub = go.GetComponent<ItemStubController> ();
			if (null == stub) {
				continue;
			}
			var stack = ItemSlot.Copy(slot);
			stub.stack = stack;
			stub.Render ();
		}
	}

	/// <summary>
	/// Keeps the sellable items that are not locked. A single-purchase item is also dropped once
	/// the player already owns one.
	/// </summary>
	private List<ItemDataInterface> FilterItems(List<ItemDataInterface> items)
	{
		var filtered = new List<ItemDataInterface> (items.Count);

		for (int i = 0; i < items.Count; ++i) {
			var data = items [i];

			if(!data.IsSellable())
				continue;

			if (playerController.IsItemLock (items [i])) {
				if (data.GetItemType () == "system" || (data.GetItemType () == "equipment" && (data.GetID () < 17 || data.GetID () > 18)) || (data.GetItemType () == "hull" && (data.GetID () < 148 || data.GetID () > 168))) {
					
					allBlocks = false;
				}

				Debug.Log (data.GetItemType ());
				continue;
			} else if (!data.CanPurchaseMultiple () && inventoryController.LocateStack (data) != null) {
				// filter out items that the player already has
				Debug.Log ("[SHOP] Excluding single purchase item from shop " + data.GetTitle ());
				continue;
			}
			filtered.Add (items[i]);
		}

		return filtered;
	}
		

	private IEnumerator Start()
	{
		// Renders only after the first frame has ended; SyncWithInventory needs the rendered
		// stubs.
		yield return new WaitForEndOfFrame ();
		Debug.Log ("start shop controller");
		itemUIRenderer.Render();
		SyncWithInventory ();
	}

	/// <summary>
	/// Tutorial step 4 moves to 5 and step 6 moves to 7, after the intro dialog is shown. Together
	/// with the sell screen moving 4 to 6 and 5 to 7, visiting both screens in either order reaches
	/// step 7.
	/// </summary>
	public void Open()
	{
		itemUIRenderer.Open ();
		if (PlayerPrefs.GetInt ("TutorialStep") == 4 || PlayerPrefs.GetInt ("TutorialStep") == 6) {
			DialogController tutorialDialog = DialogManager.OpenDialog<DialogController> ("ShopIntro");
			tutorialDialog.transform.SetParent (itemUIRenderer.transform);
			if (PlayerPrefs.GetInt ("TutorialStep") == 4) {
				PlayerPrefs.SetInt ("TutorialStep", 5);
			} else {
				PlayerPrefs.SetInt ("TutorialStep", 7);
			}
		}
	}

	public void Close()
	{
		itemUIRenderer.Close ();
	}

	private void OnGridRenderComplete(GameObject renderGO)
	{
		if (!hasPopupEvents) {
			StartCoroutine (SetupQuantitySubmit ());
		}
	}

	private IEnumerator SetupQuantitySubmit()
	{
		yield return new WaitForEndOfFrame ();
		var qtyPopup = itemUIRenderer.GetPopup ();
		var qtyCtrl = qtyPopup.GetComponentInChildren<QuantityController> ();
		var dialog = qtyPopup.GetComponentInChildren<DialogController> ();
		qtyCtrl.onSubmit.AddListener (OnQuantitySubmit);
		dialog.onOpen.AddListener (OnPopupOpen);
		qtyCtrl.OnQuantityChange.AddListener (OnQuantityChange);
		hasPopupEvents = true;
	}
	/// <summary>
	/// A single-purchase item is held at quantity 1: a value of 3 is reset to 1.
	/// </summary>
	private void OnQuantityChange(ItemDataInterface soldItem, int qty)
	{
		if (!soldItem.CanPurchaseMultiple () && qty != 1) {
			var qtyCtrl = itemUIRenderer.GetQuantityController ();
			qtyCtrl.SetValue (1);
		}
	}

	/// <summary>
	/// On success the dialog updates, the popup closes after the save callback, and the stubs
	/// resync. On failure the error state is pushed only long enough to update the dialog text, and
	/// is then popped.
	/// </summary>
	private void OnQuantitySubmit(ItemDataInterface item, int qty)
	{
		var qtyPopup = itemUIRenderer.GetPopup ();
		var dialog = qtyPopup.GetComponentInChildren<DialogController> ();
		if (Buy (item, qty)) {
			dialog.UpdateDialog ();
			saveLoadController.SaveDelay ((f) => {
				qtyPopup.GetComponent<DialogController> ().Close ();
			});
			SyncWithInventory ();
		} else {
			dialog.dialogRunner.PushState ("ERROR_INSUFFICIENT_FUNDS");
			dialog.UpdateDialog ();
			dialog.dialogRunner.PopState ();
		}
	}
		

	/// <summary>
	/// Shows how many of the item the player already owns, or 0 when there is no stack.
	/// </summary>
	private void OnPopupOpen()
	{
		var qtyPopup = itemUIRenderer.GetPopup ();
		var quantityCtrl = qtyPopup.GetComponentInChildren<QuantityController> ();
		var dialog = qtyPopup.GetComponentInChildren<DialogController> ();

		dialog.dialogRunner.RandomizeSequence ();

		var stack = inventoryController.LocateStack (quantityCtrl.item);
		if (stack == null) {
			quantityCtrl.stack.SetQuantity (0);
		} else {
			quantityCtrl.stack.SetQuantity (stack.GetQuantity ());
		}

		quantityCtrl.Render ();
	}

	/// <summary>
	/// An exact match counts as enough: 100 credits covers a total of 100.
	/// </summary>
	public bool HasEnoughCredits(float total)
	{
		return playerController.GetCredits () >= total;
	}

	/// <summary>
	/// The total is price times quantity, and credits are subtracted only after the item is merged
	/// into the inventory. When credits are short, nothing is added or charged and false is
	/// returned.
	/// </summary>
	public bool Buy(ItemDataInterface item, int qty) 
	{
		var total = item.GetPrice () * qty;
		Debug.Log ("Buying " + qty + " " + item.GetTitle() + " for " + total +" C");
		var newItem = ItemFactory.Instance.Create (item);
		if (!HasEnoughCredits (total)) {
			Debug.LogWarning ("PLAYER HAS INSUFFICIENT CREDITS");
			return false;
		}
		inventoryController.AddMerge (newItem, qty);
		playerController.SubCredit (total, true);
		return true;
	}
}
