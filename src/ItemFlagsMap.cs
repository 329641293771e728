/*
 * Maps flag names to ItemFlags values and lists the names of the flags a block has.
 * ConvertFlagsToString tests each map entry with HasFlag and collects the keys that pass, in
 * dictionary enumeration order.
 */
using System.Collections.Generic;
using UnityEngine;

public static class ItemFlagsMap
{
    public static readonly Dictionary<string, ItemFlags> map = new Dictionary<string, ItemFlags>()
    {
        {"Core", ItemFlags.Core},
        {"Power", ItemFlags.Power},
        {"Explode", ItemFlags.Explode},
        {"Mount", ItemFlags.Mount},
        {"Engine", ItemFlags.Engine},
        {"WeaponMount", ItemFlags.WeaponMount},
        {"Shield", ItemFlags.Shield},
        {"Decoration", ItemFlags.Decoration},
        {"Experimental", ItemFlags.Experimental}
    };

    /// <summary>
    /// Returns an empty list when none of the listed flags is set; flags that are not in the map
    /// are never reported.
    /// </summary>
    public static List<string> ConvertFlagsToString(BlockDataAbstract item)
    {
        List<string> result = new List<string>();
        foreach (KeyValuePair<string, ItemFlags> block in map)
        {
            if (item.HasFlag(block.Value))
            {
                result.Add(block.Key);
            }
        }

        return result;
    }
}
