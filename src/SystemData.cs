/*
 * System block data adding thrust, capacitor and hit point bonus, each appended to the inherited
 * attribute text.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SystemData : BlockDataAbstract {

    public int thrust;
    public float capacitor;
    public int hp_bonus;

    public SystemData()
    {

    }

    /// <summary>
    /// These keys come after the base and block keys; reusing any of those names would make
    /// Dictionary.Add throw.
    /// </summary>
    public override Dictionary<string, string> toStringAttributes()
    {
        Dictionary<string, string> stringAttributes = base.toStringAttributes();
        stringAttributes.Add("thrust", this.thrust.ToString());
        stringAttributes.Add("capacitor", this.capacitor.ToString());
        stringAttributes.Add("hp_bonus", this.hp_bonus.ToString());

        return stringAttributes;
    }

    public override string GetItemType() {

        return SystemDictionary.GetDictionaryType();
    }
}
