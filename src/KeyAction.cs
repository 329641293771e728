/// <summary>
/// Defines all the actions that can be checked by the ControlSetup.
/// </summary>
public enum KeyAction
{
	/// <summary>
	/// None takes value 0, so an unassigned KeyAction field defaults to None.
	/// </summary>
	None,
	Forward,
	Back,
	Left,
	Right,
	Fire,
	Special,
	Start,
    Change
}
