/*
 * Adds CPU and power costs, weight, maneuvering and flags for placeable blocks, and appends them
 * to the inherited attribute text.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public abstract class BlockDataAbstract : ItemDataAbstract {

	public int cpu_cost;
    public int power_cost;
	public float weight;
    public float maneuvering;
	public ItemFlags flags;

	protected BlockDataAbstract () {}

    /// <summary>
    /// True only when every bit of flag is set: with flags 0101, flag 0100 passes and flag 0110
    /// fails.
    /// </summary>
    public bool HasFlag(ItemFlags flag)
    {
        return (this.flags & flag) == flag;
    }

    public override Dictionary<string, string> toStringAttributes()
    {
        Dictionary<string, string> stringAttributes = base.toStringAttributes();
        stringAttributes.Add("cpu_cost", this.cpu_cost.ToString());
        stringAttributes.Add("power_cost", this.power_cost.ToString());
        stringAttributes.Add("weight", this.weight.ToString());
        stringAttributes.Add("maneuvering", this.maneuvering.ToString());

        // ItemFlagsMap turns the flags into names, which are joined with slashes into one
        // attribute.
        string[] flags = ItemFlagsMap.ConvertFlagsToString(this).ToArray();

        stringAttributes.Add("flags", string.Join("/", flags));

        return stringAttributes;
    }
}
