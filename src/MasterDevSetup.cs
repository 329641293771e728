/*
 * Prepares a save for development runs. It makes sure storage exists under devStorageKey, then
 * loads the existing save, or starts a new game when storage is empty.
 */
using UnityEngine;

public class MasterDevSetup : MonoBehaviour {

    private SaveLoadController slController;
    public string devStorageKey = "DEV_SK";

    void Awake()
    {
        slController = SaveManager.SaveController();

        if (slController.GetStorage() == null)
        {
            slController.InitializeStorage(devStorageKey);
        }

        if (slController.IsEmpty())
        {
            // This item.unlock handler exists only while NewGame runs, so items unlocked during
            // setup are recorded in PlayerController and saved; Unsubscribe removes it right
            // after.
            EventManager.Subscribe("item.unlock", this, (sub) =>
            {
                if (sub.GetType() != typeof(ItemUnlockSubscription))
                {
                    return;
                }
                ItemUnlockSubscription iUSub = (ItemUnlockSubscription)sub;
                ItemDataInterface iD = iUSub.GetItem();
                Debug.Log("[DEVOBSERVER] Unlocking item " + iD.GetTitle());
                SaveManager.PlayerController().UnlockItem(iD);
                slController.Save();
            });

            Debug.Log("[DEV] NEW GAME");
            slController.NewGame("New Game");
            EventManager.Unsubscribe(this);
        }
        else
        {
            Debug.Log("[DEV] LOAD GAME");
            slController.Load();
        }

    }
}
