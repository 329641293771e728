/*
 * Keeps the editor's colour preset buttons, one child object each. A button shows the picker's
 * colour when it was made, sets the picker back to it when clicked, and carries its preset index
 * for ColorDelete: its place among the shown buttons, counted from 1, as the saved keys are kept
 * in order when ColorDelete removes one. A new preset (record true) is also saved under its index.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorPresets : MonoBehaviour
{
	public ColorPicker picker;
	public builderCanvas parentScript;

	public void CreatePresetButton(bool record)
	{
		int index = GetComponentsInChildren<ColorDelete>().Length + 1;
		Color color = picker.CurrentColor;

		GameObject button = new GameObject("Preset " + index, typeof(Image), typeof(Button), typeof(ColorDelete));
		button.transform.SetParent(transform, false);
		button.GetComponent<Image>().color = color;
		button.GetComponent<Button>().onClick.AddListener(() => picker.CurrentColor = color);

		ColorDelete delete = button.GetComponent<ColorDelete>();
		delete.index = index;
		delete.parentScript = parentScript;

		if (record)
		{
			parentScript.saveColorPreset(index, color);
		}
	}

	// A deleted preset's button is only hidden, so the buttons after it move down one place.
	void Update()
	{
		ColorDelete[] buttons = GetComponentsInChildren<ColorDelete>();
		for (int i = 0; i < buttons.Length; i++)
		{
			buttons[i].index = i + 1;
		}
	}
}
