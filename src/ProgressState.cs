/*
 * Progress states stored as int, with NONE 0 and PENDING 3.
 */
using System;

/// <summary>
/// Represents all different states of an achievement
/// </summary>
[Serializable]
public enum ProgressState : int
{
	NONE = 0,
	TRIGGERED,
	COMPLETE,
	PENDING
}
