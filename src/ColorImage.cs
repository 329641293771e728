/*
 * Keeps this Image's color equal to the picker's color.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class ColorImage : MonoBehaviour 
{
	Image image;

	public ColorPicker picker;

	void Awake()
	{
		image = GetComponent<Image>();

		picker.onValueChanged.AddListener(ColorChanged);
	}

	void OnDestroy()
	{
		// Unsubscribing stops the picker calling into a destroyed component.
		picker.onValueChanged.RemoveListener(ColorChanged);
	}


	void ColorChanged(Color newColor)
	{
		image.color = newColor;
	}
}
