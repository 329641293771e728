/*
 * Tooltip that activates window while the pointer is over this object. The window is reparented
 * four levels up while shown and back under this object on exit, so the object needs at least four
 * ancestors.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SimpleTooltip : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {

	private bool isOver;

	public GameObject window;

	public void OnPointerEnter(PointerEventData eventData)
	{
		Debug.Log ("Mouse enter");
		isOver = true;
		window.SetActive (isOver);
		window.transform.SetParent (transform.parent.parent.parent.parent);
	}

	public void OnPointerExit(PointerEventData eventData)
	{
		Debug.Log ("Mouse exit");
		isOver = false;
		window.SetActive (isOver);
		window.transform.SetParent (transform);
	}
}
