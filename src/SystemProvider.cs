/*
 * Turns data whose exact runtime type is SystemData into a SystemItem for the item factory;
 * subclasses never match.
 */
using UnityEngine;

public class SystemProvider : ItemProviderInterface
{
    public bool CanProvide(ItemDataInterface data)
    {
        return typeof(SystemData).Equals(data.GetType());
    }

    public ItemAbstract Create(ItemDataInterface data)
    {
        return new SystemItem((SystemData)data);
    }
}
