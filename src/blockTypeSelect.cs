using UnityEngine;

public class blockTypeSelect : MonoBehaviour
{
  public GameObject HullButtons;
  public GameObject WingButtons;
  public GameObject SystemButtons;
  public GameObject EquipmentButtons;
  public GameObject DecorationButtons;


  public void setBlockType(int value)
  {
    HullButtons.SetActive(false);
    WingButtons.SetActive(false);
    SystemButtons.SetActive(false);
    EquipmentButtons.SetActive(false);
    DecorationButtons.SetActive(false);
    switch (value)
    {
      case 0:
        HullButtons.SetActive(true);
        break;
      case 1:
        WingButtons.SetActive(true);
        break;
      case 2:
        SystemButtons.SetActive(true);
        break;
      case 3:
        EquipmentButtons.SetActive(true);
        break;
      case 4:
        DecorationButtons.SetActive(true);
        break;

    }

  }
}
