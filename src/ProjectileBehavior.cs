/*
 * Single-bit behaviour flags from 1 to 128 that combine with OR; Line | Major gives 17.
 */
using System;

/// <summary>
/// Be very, very careful when editing this.
/// If you edit this after a build has already been made, all flags after will be offset to a different, incorrect flag.
/// </summary>
[Flags]
public enum ProjectileBehavior
{
	Line = 1,
	Directional = 2,
	Explosion = 4,
	Minor = 8,
	Major = 16,
	Bomb = 32,
	Screen = 64,
	Special = 128
}
