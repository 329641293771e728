/*
 * Copies the picker's color onto the renderer's material now and on every change.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorPickerTester : MonoBehaviour {

	public Renderer renderer;
	public ColorPicker picker;

	void Start () {
		picker.onValueChanged.AddListener(delegate(Color color) {
			renderer.material.color = color;
		});

		renderer.material.color = picker.CurrentColor;
	}
	
	void Update () {
		
	}
}
