/*
 * Adds every sellable item from the item factory's tag map to the player's inventory, walking each
 * tag and each item listed under it. Items that allow multiple purchases are added qty at a time
 * and the rest one at a time. An item listed under several tags is added once per tag.
 */
using System.Collections.Generic;


public class GiveItemCheat : CheatAbstract {
    private int qty = 99;

    public GiveItemCheat(CheatIndex ID, string code, int quantity) : base(ID, code) {
        qty = quantity;
    }

    public override void Run() {
        TagItemMap map = ItemFactory.Instance.tagMap;
        List<Tag> tags = ItemFactory.Instance.tagMap.tags.GetTags();
        InventoryController controller = SaveManager.InventoryController();

        for (int i = 0; i < tags.Count; i++) {
            Tag tag = tags[i];
            List<ItemDataInterface> baseItems = map.GetItems(tag);

            // Tags whose item list is null or empty are skipped.
            if (null == baseItems || baseItems.Count == 0) {
                continue;
            }

            for (int j = 0; j < baseItems.Count; j++) {
                ItemDataInterface item = baseItems[j];
                if (!item.IsSellable()) {
                    continue;
                }

                // A fresh instance is created for each addition and handed to AddMerge.
                ItemAbstract inst = ItemFactory.Instance.Create(item);
                if (item.CanPurchaseMultiple()) {
                    controller.AddMerge(inst, qty);
                }
                else {
                    controller.AddMerge(inst, 1);
                }
            }
        }
    }
}
