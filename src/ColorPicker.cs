/*
 * Declares event types carrying one Color or three floats.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;


[Serializable]public class ColorChangedEvent : UnityEvent<Color> {}
public class HSVChangedEvent : UnityEvent<float, float, float> {}

/// <summary>
/// Holds the colour being picked; setting R, G or B changes it and raises onValueChanged.
/// </summary>
public class ColorPicker : MonoBehaviour
{
	public ColorChangedEvent onValueChanged = new ColorChangedEvent();

	[SerializeField]
	private Color _color = Color.white;

	public Color CurrentColor
	{
		get { return _color; }
		set
		{
			_color = value;
			onValueChanged.Invoke(_color);
		}
	}

	public float R
	{
		get { return _color.r; }
		set { CurrentColor = new Color(value, _color.g, _color.b, _color.a); }
	}

	public float G
	{
		get { return _color.g; }
		set { CurrentColor = new Color(_color.r, value, _color.b, _color.a); }
	}

	public float B
	{
		get { return _color.b; }
		set { CurrentColor = new Color(_color.r, _color.g, value, _color.a); }
	}
}
