/*
 * Turns data whose exact runtime type is EquipmentData into an EquipmentItem for the item factory;
 * subclasses do not match.
 */
using UnityEngine;

public class EquipmentProvider : ItemProviderInterface
{
    public bool CanProvide(ItemDataInterface data)
    {
        return typeof(EquipmentData).Equals(data.GetType());
    }

    public ItemAbstract Create(ItemDataInterface data)
    {
        return new EquipmentItem((EquipmentData)data);
    }
}
