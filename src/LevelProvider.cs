/*
 * Turns data whose exact runtime type is LevelData into a LevelItem for the item factory;
 * subclasses never match.
 */
using UnityEngine;

public class LevelProvider : ItemProviderInterface
{
    public bool CanProvide(ItemDataInterface data)
    {
        return typeof(LevelData).Equals(data.GetType());
    }

    public ItemAbstract Create(ItemDataInterface data)
    {
        return new LevelItem((LevelData)data);
    }
}
