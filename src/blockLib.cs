/*
 * Fills the design scene's block library when Start runs. Each non-null hull, system and weapon
 * block at index i takes its ID, title and stats from entry i of the matching item dictionary that
 * ItemFactory finds. Each item is built with ItemFactory.Create, and its stats are read from its
 * string attributes with float.Parse or int.Parse. Every key read here must therefore hold a
 * number. Null slots are skipped but still use up their index, so block i always pairs with item
 * i.
 */
using UnityEngine;

/// <summary>
/// In the Design Scene there will be generated a block Library with predefine
/// objects that can be used to build your ship
/// </summary>
public class blockLib : MonoBehaviour {
	
	public Static_Block[] HullBlocks;
    public system_block[] SystemBlocks;
    public weapon_block[] WeaponBlocks;
	// Use this for initialization
    public void Start () {
        ItemAbstract item = null;

        HullDictionary hullItems = (HullDictionary)ItemFactory.Instance.FindDictionary<HullDictionary>();
        SystemDictionary sysItems = (SystemDictionary)ItemFactory.Instance.FindDictionary<SystemDictionary>();
        EquipmentDictionary weaponItems = (EquipmentDictionary)ItemFactory.Instance.FindDictionary<EquipmentDictionary>();

        for (int i = 0; i < HullBlocks.Length; i++)
        {
            if (HullBlocks[i] == null) continue;
            // The array position is both the block ID and the index into hullItems.items, so
            // reordering the inspector array changes both.
            HullBlocks[i].BlockID = i;
            item = ItemFactory.Instance.Create(hullItems.items[i]);
            HullBlocks[i].BlockName = item.data.GetTitle();
            HullBlocks[i].name = item.data.GetTitle();
            // A value that float.Parse cannot read throws here, which ends Start and leaves the
            // later blocks unfilled.
            HullBlocks[i].cpuCopst = float.Parse(item.data.toStringAttributes()["cpu_cost"]);
            HullBlocks[i].powerCost = float.Parse(item.data.toStringAttributes()["power_cost"]);
            HullBlocks[i].weight = float.Parse(item.data.toStringAttributes()["weight"]);
            HullBlocks[i].maneuvering = float.Parse(item.data.toStringAttributes()["maneuvering"]);
        }

        for (int i = 0; i < SystemBlocks.Length; i++)
        {
            if (SystemBlocks[i] == null) continue;
            SystemBlocks[i].BlockID = i;
            item = ItemFactory.Instance.Create(sysItems.items[i]);
            SystemBlocks[i].BlockName = item.data.GetTitle();
            SystemBlocks[i].name = item.data.GetTitle();
            SystemBlocks[i].cpuCost = float.Parse(item.data.toStringAttributes()["cpu_cost"]);
            SystemBlocks[i].powerCost = float.Parse(item.data.toStringAttributes()["power_cost"]);
            SystemBlocks[i].weight = float.Parse(item.data.toStringAttributes()["weight"]);
            SystemBlocks[i].maneuvering = float.Parse(item.data.toStringAttributes()["maneuvering"]);
            SystemBlocks[i].thrust = float.Parse(item.data.toStringAttributes()["thrust"]);
            SystemBlocks[i].capacitor = float.Parse(item.data.toStringAttributes()["capacitor"]);
            // hp_bonus is parsed as an integer, so a value such as "2.5" fails here even though
            // the other stats accept decimals.
            SystemBlocks[i].ShieldHP = int.Parse(item.data.toStringAttributes()["hp_bonus"]);

        }

        for (int i = 0; i < WeaponBlocks.Length; i++)
        {
            if (WeaponBlocks[i] == null) continue;
            WeaponBlocks[i].BlockID = i;
            item = ItemFactory.Instance.Create(weaponItems.items[i]);
            WeaponBlocks[i].BlockName = item.data.GetTitle();
            WeaponBlocks[i].name = item.data.GetTitle();
            // Weapon blocks take only costs and weight, not maneuvering or the system stats.
            WeaponBlocks[i].cpuCost = float.Parse(item.data.toStringAttributes()["cpu_cost"]);
            WeaponBlocks[i].powerCost = float.Parse(item.data.toStringAttributes()["power_cost"]);
            WeaponBlocks[i].weight = float.Parse(item.data.toStringAttributes()["weight"]);
        }
	}

}
