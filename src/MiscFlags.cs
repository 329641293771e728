/*
 * Single-bit flags from 1 to 256 that combine with OR; for example Shop | SRank gives 36.
 */
using System;

/// <summary>
/// Be very, very careful when editing this.
/// If you edit this after a build has already been made, all flags after will be offset to a different, incorrect flag.
/// </summary>
[Flags]
public enum MiscFlags
{
	Map = 1,
	FindOnce = 2,
	Shop = 4,
	GridUpgrade = 8,
	PilotItem = 16,
	SRank = 32,
	ARank = 64,
	BRank = 128,
    Hangar = 256
}
