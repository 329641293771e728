/*
 * Hull block data whose type key is the hull catalogue's.
 */
using UnityEngine;

[System.Serializable]
public class HullData : BlockDataAbstract {

    public HullData()
    {

    }

    public override string GetItemType() {

        return HullDictionary.GetDictionaryType();
    }
}
