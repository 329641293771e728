/*
 * Switches the builder between its five block panels. It hides all of them, then shows the one
 * whose blockType index matches the value given.
 */
using UnityEngine;

public class blockTypeSelect : MonoBehaviour
{
  public GameObject HullButtons;
  public GameObject WingButtons;
  public GameObject SystemButtons;
  public GameObject EquipmentButtons;
  public GameObject DecorationButtons;


  /// <summary>
  /// Value is the integer form of a blockType. For example, 2 shows SystemButtons, and any value
  /// outside 0–4 leaves every panel hidden.
  /// </summary>
  public void setBlockType(int value)
  {
    HullButtons.SetActive(false);
    WingButtons.SetActive(false);
    SystemButtons.SetActive(false);
    EquipmentButtons.SetActive(false);
    DecorationButtons.SetActive(false);
    switch (value)
    {
      case (int)blockSelect.blockType.HULL:
        HullButtons.SetActive(true);
        break;
      case (int)blockSelect.blockType.WING:
        WingButtons.SetActive(true);
        break;
      case (int)blockSelect.blockType.SYSTEM:
        SystemButtons.SetActive(true);
        break;
      case (int)blockSelect.blockType.EQUIPMENT:
        EquipmentButtons.SetActive(true);
        break;
      case (int)blockSelect.blockType.DECORATION:
        DecorationButtons.SetActive(true);
        break;

    }

  }
}
