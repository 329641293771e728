using UnityEngine;
using System;

// the actual binding of the key
[Serializable]
public class BindingType {
	public ControlType controlType;
	public KeyCode key;
}
