/*
 * Keeps the editor's colour preset buttons, one child object each. A button shows the picker's
 * colour when it was made, sets the picker back to it when clicked, and carries its preset index
 * for ColorDelete. A new preset (record true) is also saved under that index.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorPresets : MonoBehaviour
{
	public ColorPicker picker;
	public builderCanvas parentScript;

	private int presetCount = 0;

	public void CreatePresetButton(bool record)
	{
		presetCount++;
		Color color = picker.CurrentColor;

		GameObject button = new GameObject("Preset " + presetCount, typeof(Image), typeof(Button), typeof(ColorDelete));
		button.transform.SetParent(transform, false);
		button.GetComponent<Image>().color = color;
		button.GetComponent<Button>().onClick.AddListener(() => picker.CurrentColor = color);

		ColorDelete delete = button.GetComponent<ColorDelete>();
		delete.index = presetCount;
		delete.parentScript = parentScript;

		if (record)
		{
			parentScript.saveColorPreset(presetCount, color);
		}
	}
}
