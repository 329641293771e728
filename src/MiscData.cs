/*
 * Block data for miscellany, with its own flag set and flavor text.
 */
using UnityEngine;

[System.Serializable]
public class MiscData : BlockDataAbstract {

    public MiscFlags misc_flag;
    public string flavor_text = string.Empty;


    public MiscData()
    {

    }

    /// <summary>
    /// True only when every bit of flag is set in misc_flag.
    /// </summary>
    public bool HasMiscFlag(MiscFlags flag)
    {
        return (this.misc_flag & flag) == flag;
    }

    public override string GetItemType() {

        return MiscDictionary.GetDictionaryType();
    }
}
