/*
 * Single-bit item flags from 1 to 256 that combine with OR, so Core | Engine is 17 and Mount |
 * WeaponMount is 40.
 */
using System;

/// <summary>
/// WARNING: It is imperative that all bits are aligned beginning with 1
/// No additional bits can be added onto this without breaking other builds and saved files.
/// </summary>
[Flags]
public enum ItemFlags
{
    Core = 1,
    Power = 2,
    Explode = 4,
    Mount = 8,
    Engine = 16,
    WeaponMount = 32,       
    Shield = 64,
    Decoration = 128,
    Experimental = 256
}
