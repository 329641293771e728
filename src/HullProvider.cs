/*
 * Turns data whose exact runtime type is HullData into a HullItem for the item factory; subclasses
 * never match.
 */
using UnityEngine;

public class HullProvider : ItemProviderInterface
{
    public bool CanProvide(ItemDataInterface data)
    {
        return typeof(HullData).Equals(data.GetType());
    }

    public ItemAbstract Create(ItemDataInterface data)
    {
        return new HullItem((HullData)data);
    }
}
