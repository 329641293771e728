/*
 * Turns data whose exact runtime type is ProjectileData into a ProjectileItem for the item
 * factory; subclasses do not match.
 */
using UnityEngine;

public class ProjectileProvider : ItemProviderInterface
{
    public bool CanProvide(ItemDataInterface data)
    {
        return typeof(ProjectileData).Equals(data.GetType());
    }

    public ItemAbstract Create(ItemDataInterface data)
    {
        return new ProjectileItem((ProjectileData)data);
    }
}
