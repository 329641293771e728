/*
 * Base for option widgets: subclasses build their UI in Render from formPrefab, and implement
 * saving and resetting.
 */
using UnityEngine;

public abstract class OptionComponentAbstract : MonoBehaviour {
	public GameObject formPrefab;
	public abstract void Render();
	public abstract void SaveSetting();
	public abstract void ResetSetting();

	public virtual GameObject CreatePrefab () {
		GameObject component = Instantiate (formPrefab, gameObject.transform, false) as GameObject;
		RectTransform tr = component.GetComponent<RectTransform> ();

		//init as full frame
		tr.anchorMin = Vector2.zero;
		tr.anchorMax = Vector2.one;
		tr.offsetMin = Vector2.zero;
		// Anchors span the whole parent, and an offsetMax of one makes the form one unit larger
		// than the parent at its right and top edges.
		tr.offsetMax = Vector2.one;

		return component;
	}
}
