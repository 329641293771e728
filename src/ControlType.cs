using UnityEngine;

/// <summary>
/// Represents all the different working control types.
/// </summary>
public enum ControlType
{
	/// <summary>
	/// Keyboard control
	/// </summary>
	Keyboard,
	/// <summary>
	/// Gamepad control
	/// </summary>
	Gamepad,
	/// <summary>
	/// Unknown control. Usually shouldn't use this as it just says it's an unknown control, but does not suggest which control it should use.
	/// </summary>
	Unknown
}
