/*
 * Fills one block-picker panel with buttons when the panel starts. It finds the BlockLib and
 * MainCanvas objects and makes sure the canvas's button arrays exist. It then walks the
 * block-library list that matches childType. For each entry the inventory holds at least one of,
 * it instantiates a button under this panel and records it in the canvas array at the same library
 * index. Hull and wing panels share hullButtons, and system and decoration panels share
 * systemButtons.
 */
using UnityEngine;

public class blockSelect : MonoBehaviour
{
  public enum blockType
  {
    HULL,
    WING,
    SYSTEM,
    EQUIPMENT,
    DECORATION
  }

  
  /// <summary>
  /// Set per panel. It picks which library loop and filter Start runs, and it is passed on to every
  /// button the panel creates.
  /// </summary>
  public blockType childType;

  public GameObject buttonTemplate;

  /// <summary>
  /// Cached block-library component from the BlockLib object, read only in Start.
  /// </summary>
  blockLib blockinfo;

  public blockButton[] hull;
  public blockButton[] system;
  public blockButton[] equip;

  void Start()
  {
    GameObject libObject = GameObject.Find("BlockLib");
    GameObject canvasObject = GameObject.Find("MainCanvas");
    builderCanvas script = canvasObject.GetComponent<builderCanvas>();
    blockinfo = libObject.GetComponent<blockLib>();

    InventoryController inventory = SaveManager.InventoryController();

    // Arrays are only allocated when missing or empty, so several panels starting on the same
    // canvas fill one shared array instead of replacing each other's. Slots for blocks that no
    // panel shows stay null.
    if (script.hullButtons == null || script.hullButtons.Length < 1)
    {
      script.hullButtons = new blockButton[blockinfo.HullBlocks.Length];
    }
    if (script.systemButtons == null || script.systemButtons.Length < 1)
    {
      script.systemButtons = new blockButton[script.blockData.SystemBlocks.Length];
    }
    if (script.equipButtons == null || script.equipButtons.Length < 1)
    {
      script.equipButtons = new blockButton[script.blockData.WeaponBlocks.Length];
    }
    // Example: with five hull entries where only indices 1 and 3 are non-wing with a positive
    // quantity, the hull panel gets two buttons and hullButtons[1] and hullButtons[3] are set.
    switch (childType)
    {
      case blockType.HULL:
        for (int i = 0; i < blockinfo.HullBlocks.Length; i++)
        {
          if (blockinfo.HullBlocks[i] != null && blockinfo.HullBlocks[i].isWing == false && inventory.GetQuantityByID<HullData>(i) > 0)
          {
            // libObject is reused here to hold each newly created button.
            libObject = Instantiate(buttonTemplate);
            // Parenting under this panel makes the button show and hide together with the panel.
            libObject.transform.SetParent(transform);
            libObject.GetComponent<blockButton>().setData(blockinfo.HullBlocks[i].GetComponent<SpriteRenderer>().sprite, inventory.GetQuantityByID<HullData>(i), i, childType);
            script.hullButtons[i] = libObject.GetComponent<blockButton>();
            Debug.Log("Adding Block " + i);
          }
        }
        break;
      case blockType.WING:
        for (int i = 0; i < blockinfo.HullBlocks.Length; i++)
        {
          if (blockinfo.HullBlocks[i] != null && blockinfo.HullBlocks[i].isWing && inventory.GetQuantityByID<HullData>(i) > 0)
          {
            libObject = Instantiate(buttonTemplate);
            libObject.transform.SetParent(transform);
            libObject.GetComponent<blockButton>().setData(blockinfo.HullBlocks[i].GetComponent<SpriteRenderer>().sprite, inventory.GetQuantityByID<HullData>(i), i, childType);
            script.hullButtons[i] = libObject.GetComponent<blockButton>();
          }
        }
        break;
      case blockType.SYSTEM:
        for (int i = 0; i < blockinfo.SystemBlocks.Length; i++)
        {
          if (blockinfo.SystemBlocks[i] != null && blockinfo.SystemBlocks[i].weight > 0 && inventory.GetQuantityByID<SystemData>(i) > 0)
          {
            libObject = Instantiate(buttonTemplate);
            libObject.transform.SetParent(transform);
            libObject.GetComponent<blockButton>().setData(blockinfo.SystemBlocks[i].GetComponent<SpriteRenderer>().sprite, inventory.GetQuantityByID<SystemData>(i), i, childType);
            script.systemButtons[i] = libObject.GetComponent<blockButton>();
            // The flag is only ever set to true here, so one owned shield block is enough to turn
            // the shield text on.
            if (blockinfo.SystemBlocks[i].isShield)
            {
              script.showShieldText = true;
            }
          }
        }
        break;
      case blockType.EQUIPMENT:
        for (int i = 0; i < blockinfo.WeaponBlocks.Length; i++)
        {
          if (blockinfo.WeaponBlocks[i] != null && inventory.GetQuantityByID<EquipmentData>(i) > 0)
          {
            libObject = Instantiate(buttonTemplate);
            libObject.transform.SetParent(transform);
            libObject.GetComponent<blockButton>().setData(blockinfo.WeaponBlocks[i].GetComponent<SpriteRenderer>().sprite, inventory.GetQuantityByID<EquipmentData>(i), i, childType);
            script.equipButtons[i] = libObject.GetComponent<blockButton>();
            if (blockinfo.WeaponBlocks[i].radarStr > 0)
            {
              script.showRadarText = true;
            }
          }
        }
        break;
      // Decoration uses system blocks with a weight of exactly zero, while the SYSTEM case takes
      // positive weights. Both cases write into systemButtons by index, and blocks with negative
      // weight appear in neither.
      case blockType.DECORATION:
        for (int i = 0; i < blockinfo.SystemBlocks.Length; i++)
        {
          if (blockinfo.SystemBlocks[i] != null && blockinfo.SystemBlocks[i].weight == 0 && inventory.GetQuantityByID<SystemData>(i) > 0)
          {
            libObject = Instantiate(buttonTemplate);
            libObject.transform.SetParent(transform);
            libObject.GetComponent<blockButton>().setData(blockinfo.SystemBlocks[i].GetComponent<SpriteRenderer>().sprite, inventory.GetQuantityByID<SystemData>(i), i, childType);
            script.systemButtons[i] = libObject.GetComponent<blockButton>();
          }
        }
        break;


    }
    
	}

	void Update()
  {
	}
}
