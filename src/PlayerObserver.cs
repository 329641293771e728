/*
 * Singleton that subscribes to the item.unlock event in Start. For each ItemUnlockSubscription it
 * unlocks the item on the player controller and then saves.
 */
using UnityEngine;

public class PlayerObserver : SingletonMonoBehavior<PlayerObserver>
{
    private PlayerController player;
    private SaveLoadController save;

    protected override void Awake() {
        base.Awake();
    }

	// Use this for initialization
	void Start ()
    {
        player = SaveManager.PlayerController();
        save = SaveManager.SaveController();

        EventManager.Subscribe("item.unlock", instance, ItemUnlock);
	}

    public void ItemUnlock(SubscriptionAbstract sub) {
        // The check compares exact types, so subclasses of ItemUnlockSubscription are ignored too.
        if(sub.GetType() != typeof(ItemUnlockSubscription)) {
            return;
        }

        // shards, recipes, etc
        ItemUnlockSubscription item_sub = (ItemUnlockSubscription)sub;
        ItemDataInterface item = item_sub.GetItem();
        
        Debug.Log("[OBSERVER] Unlocking item " + item.GetTitle());

        player.UnlockItem(item);
        // Saving after the unlock makes the written data include it.
        save.Save();
    }
}
