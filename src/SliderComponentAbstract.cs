/*
 * Base for 0 to 1 option sliders. Start renders once: it places the form prefab, takes its first
 * child Slider, seeds the slider from GetSettingValue and routes later changes to OnSliderChange.
 * Subclasses supply the stored value, the live reaction and saving.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class SliderComponentAbstract : OptionComponentAbstract {
	protected Slider slider;
	public abstract void OnSliderChange (float val);

	public abstract float GetSettingValue ();

	protected virtual void Start () {
		// automatically renders once
		Render ();
	}

	public override void Render () {
		GameObject prefab = CreatePrefab ();
		prefab.name = "Slider setting";
		slider = prefab.GetComponentInChildren<Slider> ();

		if (null == slider) {
			Debug.LogError ("Missing slider component ", gameObject);
			return;
		}

		slider.minValue = 0;
		slider.maxValue = 1;
		slider.value = GetSettingValue ();

		// The listener is added after seeding, so the first value does not call OnSliderChange;
		// ResetSetting does call it when the value changes.
		slider.onValueChanged.AddListener (OnSliderChange);
	}

	public override void ResetSetting () {
		slider.value = GetSettingValue ();
	}
}
