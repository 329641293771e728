/*
 * Single-bit projectile flags from 1 to 512 that combine with OR; Dual | Tracking is 66, and each
 * is tested by mask.
 */
using System;

/// <summary>
/// Be very, very careful when editing this.
/// If you edit this after a build has already been made, all flags after will be offset to a different, incorrect flag.
/// </summary>
[Flags]
public enum ProjectileFlags
{
	Line = 1,
	Dual = 2,
	ClusterShot = 4,
    Bomb = 8,
    CollectionRadius = 16,
    Horizontal = 32,
    Tracking = 64,
    Radar = 128,
    LaserNullify = 256,
    DropRate = 512
}
