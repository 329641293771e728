/*
 * Tab group IDs; NO_GROUP is 0, the default for unset fields.
 */
using UnityEngine;

/// <summary>
/// Represents all of the tab groups.  All TabInterface's must have this property
/// </summary>
public enum TabGroup
{
    NO_GROUP,
    SHOP,
    INVENTORY,
    OPTIONS
}
