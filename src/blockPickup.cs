/*
 * When the player's ship touches it, awards a random block item of the rarity set on the pickup.
 * It draws a category and ID pair from the level's drop list for that rarity, builds the item from
 * the matching dictionary, announces an unlock and merges it into the inventory. It then reports
 * the drop to the level, marks itself collected and hides, and itemPickup.Update later drifts it
 * away and deactivates it.
 */
using System;
using UnityEngine;

public class blockPickup : itemPickup {
	
	public enum Rarity
	{
		Common,
		Uncommon,
		Rare
	};
	public Rarity rarity;
	
	public void OnTriggerEnter2D(Collider2D col) {
		HullDictionary hullDictionary = (HullDictionary)ItemFactory.Instance.FindDictionary<HullDictionary>();
		SystemDictionary systemDictionary = (SystemDictionary)ItemFactory.Instance.FindDictionary<SystemDictionary>();
		EquipmentDictionary equipmentDictionary = (EquipmentDictionary)ItemFactory.Instance.FindDictionary<EquipmentDictionary>();
		GameObject returnParticle = null;
		ItemAbstract block = null;
        
		Static_Block collision = col.gameObject.GetComponent<Static_Block>();
		// Only a Static_Block whose parent object's name equals the player ship's name counts. It
		// counts only once, since collected is set at the end.
		if (collision != null && !this.collected && level.playerShip != null) {
			if (collision.parentScript != null)
				if (collision.parentScript.gameObject != null)
					if (collision.parentScript.gameObject.name == level.playerShip.name) {

						// Shows the part-drop dialog on a pickup unless that dialog was already
						// completed or a tutorial is running.
						if( !DialogManager.IsDialogComplete("BrianPartDrop1") &&  !TutorialController.IsTutorialActive() )
						{
							DialogController dialog = DialogManager.OpenDialog<DialogController>("BrianPartDrop1");
							dialog.EnableAutomatic(1f);
						}

						Vector2 dropEntry;
						InventoryController inventory = SaveManager.InventoryController ();

						switch (rarity) {
							case blockPickup.Rarity.Common:
							// Common and any unlisted rarity share this branch.
							default: {
								// Random.Range with ints excludes the upper bound, so every drawn
								// index is in range, but an empty list yields 0 and the lookup
								// throws.
								int dropIndex = UnityEngine.Random.Range(0, this.level.dropList.commonBlock.Length);
								// The entry's x picks the category and its y the ID, both
								// truncated to int. For example, (1,5) builds
								// systemDictionary.items[5] and uses SystemBlocks[5]. The ID must
								// be valid in both the dictionary and the block data array.
								int ID = (int)this.level.dropList.commonBlock [dropIndex].y;
								dropEntry = new Vector2(this.level.dropList.commonBlock [dropIndex].x, this.level.dropList.commonBlock [dropIndex].y);
								switch ((int)this.level.dropList.commonBlock [dropIndex].x) {
									case 0:
										// Hull
										block = ItemFactory.Instance.Create(hullDictionary.items[ID]);										
										returnParticle = this.level.blockData.HullBlocks [ID].gameObject;
										break;
									case 1:
										// System
										block = ItemFactory.Instance.Create(systemDictionary.items[ID]);
										returnParticle = this.level.blockData.SystemBlocks [ID].gameObject;
										break;
									case 2:
										// Weapon
										block = ItemFactory.Instance.Create(equipmentDictionary.items[ID]);	
										returnParticle = this.level.blockData.WeaponBlocks [ID].gameObject;
										break;
								}
								
								// A category other than 0, 1 or 2 leaves block and returnParticle
								// null. Nothing is then added, but pickupNotify still runs with a
								// null particle.
								if (block != null){
									ItemUnlockSubscription sub = new ItemUnlockSubscription (block.data);
									// The unlock broadcast goes out before the item is merged into
									// the inventory.
									EventManager.Broadcast ("item.unlock", sub);
									inventory.AddMerge (block);
								}
                            } break;
							
							case blockPickup.Rarity.Uncommon: {
								int dropIndex = UnityEngine.Random.Range(0, this.level.dropList.uncommonBlock.Length);
								int ID = (int)this.level.dropList.uncommonBlock [dropIndex].y;
								dropEntry = new Vector2(this.level.dropList.uncommonBlock [dropIndex].x, this.level.dropList.uncommonBlock [dropIndex].y);
								switch ((int)this.level.dropList.uncommonBlock [dropIndex].x) {
									case 0:
										block = ItemFactory.Instance.Create(hullDictionary.items[ID]);
										returnParticle = this.level.blockData.HullBlocks [ID].gameObject;
										break;
									case 1:
										block = ItemFactory.Instance.Create(systemDictionary.items[ID]);	
										returnParticle = this.level.blockData.SystemBlocks [ID].gameObject;
										break;
									case 2:
										block = ItemFactory.Instance.Create(equipmentDictionary.items[ID]);	
										returnParticle = this.level.blockData.WeaponBlocks [ID].gameObject;
										break;
								}
								
								if (block != null){
									ItemUnlockSubscription sub = new ItemUnlockSubscription (block.data);
									EventManager.Broadcast ("item.unlock", sub);
									inventory.AddMerge (block);
								}
                            } break;
							
							case blockPickup.Rarity.Rare: {
								int dropIndex = UnityEngine.Random.Range(0, this.level.dropList.rareBlock.Length);
								dropEntry = new Vector2(this.level.dropList.rareBlock [dropIndex].x, this.level.dropList.rareBlock [dropIndex].y);
								int ID = (int)this.level.dropList.rareBlock [dropIndex].y;
								switch ((int)this.level.dropList.rareBlock [dropIndex].x) {
									case 0:
										block = ItemFactory.Instance.Create(hullDictionary.items[ID]);	
										returnParticle = this.level.blockData.HullBlocks [ID].gameObject;
										break;
									case 1:
										block = ItemFactory.Instance.Create(systemDictionary.items[ID]);	
										returnParticle = this.level.blockData.SystemBlocks [ID].gameObject;
										break;
									case 2:
										block = ItemFactory.Instance.Create(equipmentDictionary.items[ID]);	
										returnParticle = this.level.blockData.WeaponBlocks [ID].gameObject;
										break;
								}
								
								if (block != null){
									ItemUnlockSubscription sub = new ItemUnlockSubscription (block.data);
									EventManager.Broadcast ("item.unlock", sub);
									inventory.AddMerge (block);                      
								}
                            } break;
						
						}
						
						// Every branch assigns dropEntry, which C# requires before it is passed
						// here.
						this.level.pickupNotify(returnParticle,dropEntry);
						this.icon.SetActive(false);
						this.collected = true;
						// The object is not deactivated here. With collected set,
						// itemPickup.Update drifts it down and deactivates it at y -55.
						this.particles.Stop();
						this.audioCtrl.Play();
						this.gameObject.GetComponent<SpriteRenderer>().enabled = false;
					}
		}
	}	
}
