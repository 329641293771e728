/*
 * Deletes a saved color on right-click by shifting later PlayerPrefs color keys down one slot
 * under the current save hash.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class ColorDelete : MonoBehaviour, IPointerClickHandler
{
	public builderCanvas parentScript;
	public int index;
	public void OnPointerClick(PointerEventData eventData)
	{
		// Slot 0 cannot be deleted.
		if (eventData.button == PointerEventData.InputButton.Right && index !=0)
		{
			gameObject.SetActive(false);
			for (int i = 0; i < 10; i++)
			{
				// E.g. keys 1 to 4 and index 2: slots 2 and 3 take colors 3 and 4, then key 5 is
				// missing, so key 4 is deleted.
				if (PlayerPrefs.HasKey(SaveManager.SaveController().current.meta.hash + "_color_" + (i + 1)))//see if next color exists
				{
					if (i >= index)//check if this color or a color after it will be removed
					{
						PlayerPrefs.SetString(SaveManager.SaveController().current.meta.hash + "_color_" + i,
							PlayerPrefs.GetString(SaveManager.SaveController().current.meta.hash + "_color_" + (i + 1))); //overwrite color with next color
						Debug.Log("shifting " + i+ " to " + (i-1));
					}
				}
				else
				{
					Debug.Log("Color Delete" + index);
					PlayerPrefs.DeleteKey(SaveManager.SaveController().current.meta.hash + "_color_" + i);//delete the key of the last color
					break;
				}

			}
		}
	}


}
