/*
 * Runs the sell screen: it builds one empty tab per item tag, fills the tabs from the player's
 * non-empty inventory slots, and turns quantity-popup submits into sales. Awake sets up the
 * controllers, tabs and the merge-event subscription. Start renders once the first frame ends, and
 * popup listeners are attached after the first render completes. A sale removes the items from the
 * inventory, adds credits, updates or removes the grid stub, and then saves. Merge events from the
 * inventory add to a matching stub or create a new one, so the grid follows purchases made on the
 * shop screen.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.Events;

public class SellController : MonoBehaviour
{
	private ItemUIRenderer itemUIRenderer;
	public ItemUIMap uiMap;

	private InventoryController inventoryController;
	private PlayerController playerController;
	private SaveLoadController saveLoadController;

	/// <summary>
	/// Set once the popup listeners are attached, so later renders do not attach them a second
	/// time.
	/// </summary>
	private bool hasPopupEvents = false;
	/// <summary>
	/// Set by OnApplicationQuit, so that OnDestroy skips the EventManager call during shutdown.
	/// </summary>
	private bool isApplicationQuitting = false;

	private void Awake()
	{		
		inventoryController = SaveManager.InventoryController ();
		saveLoadController = SaveManager.SaveController ();
		playerController = SaveManager.PlayerController ();

		var uiGO = uiMap.CreateItemUI (GetComponentInParent<Canvas> ().transform);
		itemUIRenderer = uiGO.GetComponentInChildren<ItemUIRenderer>();

		var tagItems = ItemFactory.Instance.tagMap.tags.GetTags();
		// The tabs start with empty lists; RefreshGrid fills them from the inventory after the
		// first render.
		for (int i = 0; i < tagItems.Count; ++i) {
			var tag = tagItems [i];
			var list = new List<StackableItemInterface> ();
			itemUIRenderer.AddTab (tag.NiceName(), list);
		}

		// The callback runs after each grid render; it attaches the popup listeners on the first
		// one.
		itemUIRenderer.OnRenderComplete (OnGridRenderComplete);

		EventManager.Subscribe("inventory.add.merge", this, OnInventoryAdd);
	}

	private IEnumerator Start()
	{
		// Waits until the end of the first frame, after every Awake and Start has run, before it
		// renders and then fills the grid.
		yield return new WaitForEndOfFrame ();
		Debug.Log ("start inventory controller controller");
		itemUIRenderer.Render();
		RefreshGrid();
	}

	private void OnApplicationQuit()
	{
		isApplicationQuitting = true;
	}

	private void OnDestroy() {
		if (isApplicationQuitting) {
			return;
		}
		EventManager.Unsubscribe (this);
	}

	private void OnInventoryAdd(SubscriptionAbstract sender)
	{
		// Only an event whose exact type is ItemSubscription is handled; other payloads carry no
		// item or quantity.
		if (sender.GetType () != typeof(ItemSubscription)) {
			return;
		}
		var eventData = (ItemSubscription)sender;
		Debug.Log ("[OnInventoryAdd] Event has been triggered");
		UpdateGridItem (eventData.GetItem (), eventData.GetQuantity ());
	}

	private void OnGridRenderComplete(GameObject renderGO)
	{
		Debug.Log ("grid render complete");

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
	/// Rejects a quantity above what is on hand. Otherwise it sells, and the popup closes only in
	/// the save callback, so it stays open until the save is done.
	/// </summary>
	private void OnQuantitySubmit(ItemDataInterface soldItem, int qty)
	{
		if (!inventoryController.CheckQuantityOnHand (soldItem, qty)) {
			Debug.LogError ("Quantity exceeded QOH");
			return;
		}
		Sell (soldItem, qty);
		saveLoadController.SaveDelay ((f) => {
			var quantityCtrl = itemUIRenderer.GetPopup ();
			var dialog = quantityCtrl.GetComponentInChildren<DialogController> ();
			dialog.Close ();
		});
	}

	/// <summary>
	/// Clamps the selected quantity to the stack on hand: with 3 held, entering 5 resets the field
	/// to 3.
	/// </summary>
	private void OnQuantityChange(ItemDataInterface soldItem, int qty)
	{
		var invData = inventoryController.LocateStack (soldItem);
		if (!inventoryController.CheckQuantityOnHand (invData, qty)) {
			var qtyCtrl = itemUIRenderer.GetQuantityController ();
			qtyCtrl.SetValue (invData.GetQuantity ());	
		}
	}

	/// <summary>
	/// Reloads the on-hand quantity each time the popup opens, because earlier sales may have
	/// changed it since the stub was rendered.
	/// </summary>
	private void OnPopupOpen()
	{
		var qtyPopup = itemUIRenderer.GetPopup ();
		var quantityCtrl = qtyPopup.GetComponentInChildren<QuantityController> ();
		var stack = inventoryController.LocateStack (quantityCtrl.item);
		if (stack == null) {
			// happens if player sells all while on item dialog
			qtyPopup.GetComponent<DialogController> ().Close();
			return;
		}
		quantityCtrl.stack.SetQuantity (stack.GetQuantity ());
		quantityCtrl.Render ();
	}

	/// <summary>
	/// Gets the payout as price times quantity: a price of 20 and 3 sold gives 60 credits. Credits
	/// are added only after the inventory removal returns a stack, so a failed removal pays
	/// nothing.
	/// </summary>
	public bool Sell(ItemDataInterface soldItem, int qty) 
	{
		var totalItemValue = soldItem.GetPrice () * qty;
		Debug.Log ("[SELL] selling item " + qty + " x " + soldItem.GetTitle() + " for " + totalItemValue);
		var stack = inventoryController.Remove (soldItem, qty);

		if (stack == null) {
			Debug.LogError ("Cannot remove stack in inventory");
			return false;
		}
		playerController.AddCredit (totalItemValue, true);

		// The stub takes the remaining quantity from the stack returned by Remove. When it reaches
		// 0, the item is removed from every tab grid that holds it.
		var uiElement = itemUIRenderer.FindItemStub (stack.GetItemData());
		var ctrl = uiElement.GetComponentInChildren<ItemStubController> ();
		ctrl.stack.SetQuantity (stack.GetQuantity());
		if (stack.GetQuantity () == 0) {
			RemoveGridItem (soldItem);
		}
		ctrl.Render ();
		return true;
	}

	/// <summary>
	/// Rebuilds every tab from the inventory. Empty slots are skipped, an item is placed only under
	/// its first tag, and only the tabs that received items are rendered again.
	/// </summary>
	public void RefreshGrid()
	{
		var slots = inventoryController.GetSlots ();
		var tagMap = ItemFactory.Instance.tagMap;

		var tabList = new List<ItemGridController> ();

		// Clears the existing grid first, so that items already listed are not added a second
		// time.
		itemUIRenderer.EmptyGrid (true);

		// foreach item in list find the tab
		for (int i = 0; i < slots.Count; ++i) {

			var slot = slots[i];
			if (slot.IsEmpty ()) {
				continue;
			}
			var data = slot.GetItemData ();

			var tags = tagMap.GetTags (data);

			if (tags.Count == 0) {
				Debug.LogError ("Cannot add item [" + data.GetTitle () + "] to grid. Missing tag");
			} else {
				var tab = itemUIRenderer.FindItemGridController (tags [0].NiceName ());
				if (!tabList.Contains (tab)) {
					tabList.Add (tab);
				}
				// Untagged items are logged and left out of the grid.
				var stack = ItemSlot.Copy (slot);
				tab.itemList.Add (stack);
			}
		}

		// refresh the tab's item lists
		for (int i = 0; i < tabList.Count; ++i) {
			tabList [i].Render ();
		}
	}

	/// <summary>
	/// Opens the sell screen and runs the tutorial. At step 4 it shows the selling dialog and moves
	/// to 6; at step 5, after the shop has been visited, it moves to 7.
	/// </summary>
	public void Open()
	{
		itemUIRenderer.Open ();
		if (PlayerPrefs.GetInt ("TutorialStep") == 4 || PlayerPrefs.GetInt ("TutorialStep") == 5) {
			DialogController tutorialDialog = DialogManager.OpenDialog<DialogController> ("Selling");
			tutorialDialog.transform.SetParent (itemUIRenderer.transform);
			if (PlayerPrefs.GetInt ("TutorialStep") == 4) {
				PlayerPrefs.SetInt ("TutorialStep", 6);
			} else {
				PlayerPrefs.SetInt ("TutorialStep", 7);
			}
		}
	}

	public void Close()
	{
		itemUIRenderer.Close ();
	}

	/// <summary>
	/// Stops at the first grid whose RemoveGridItem reports success.
	/// </summary>
	private void RemoveGridItem(ItemDataInterface data)
	{
		var tabGridList = itemUIRenderer.GetAllGridControllers();
		if (tabGridList.Count == 0) {
			return;
		}
		for (int i = 0; i < tabGridList.Count; ++i) {
			var gridCtrl = tabGridList[i];
			if (gridCtrl.RemoveGridItem (data, true)) {
				Debug.Log ("[INVENTORY] Item Removed from grid " + data.GetTitle ());
				return;
			}
		}
	}

	/// <summary>
	/// Handles an inventory merge. If no stub for the item is active, a new slot with quantity q
	/// goes into the tab of the item's first tag, which must exist. Otherwise q is added to the
	/// stub's existing quantity: a stub at 2 plus 3 bought shows 5.
	/// </summary>
	private void UpdateGridItem(ItemAbstract item, int q)
	{
		var data = item.GetData<ItemDataInterface> ();
		var stubUI = itemUIRenderer.FindActiveItemStub (data);
		if (null == stubUI) { 
			Debug.Log ("stub not found");
			// stub not found need to add a stub
			var tags = ItemFactory.Instance.tagMap.GetTags (data) ;
			var tab = itemUIRenderer.FindItemGridController (tags [0].NiceName ());
			tab.itemList.Add(ItemSlot.Create(item, q));
			tab.Render ();
			return;
		}

		var stubCtrl = stubUI.GetComponentInChildren<ItemStubController> ();
		var stack = stubCtrl.stack;

		Debug.Log("[INVENTORY] stub found with item "+stack.GetItemData().GetTitle()+" current qty "  + stack.GetQuantity());

		stubCtrl.stack.AddQuantity (q);
		stubCtrl.Render ();
	}
}
