/*
 * Turns data whose exact runtime type is MiscData into a MiscItem for the item factory; subclasses
 * never match.
 */
using UnityEngine;

public class MiscProvider : ItemProviderInterface
{

    public bool CanProvide(ItemDataInterface data)
    {
        return typeof(MiscData).Equals(data.GetType());
    }

    public ItemAbstract Create(ItemDataInterface data)
    {
        return new MiscItem((MiscData)data);
    }
}
