/*
 * Block data for equipment, adding thrust, capacitor, cool_down and projectile settings. Its type
 * key comes from EquipmentDictionary, which ties its equality to the equipment catalogue.
 */
using UnityEngine;

[System.Serializable]
public class EquipmentData : BlockDataAbstract {

    public int thrust;
    public int capacitor;
    public int cool_down;
    public ProjectileFlags projectile_flag;
    public ProjectileType projectile_type;

    public EquipmentData()
    {

    }

    public bool HasProjectileFlag(ProjectileFlags flag)
    {
        return (this.projectile_flag & flag) == flag;
    }

    public override string GetItemType() {

        return EquipmentDictionary.GetDictionaryType();
    }

}
