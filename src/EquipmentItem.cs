/*
 * Wraps EquipmentData as an item. GetData casts the stored data to whatever T the caller asks for,
 * and SetData converts its argument to EquipmentData. The serialization constructor lets the base
 * class restore the data.
 */
using UnityEngine;

[System.Serializable]
public class EquipmentItem : ItemAbstract {

    public EquipmentItem(EquipmentData data) {

        this.data = data;
    }

    public EquipmentItem(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }

    public override T GetData<T>() {

        return (T) (object) this.data;
    }

    public override void SetData<T>(T data) {

        this.data = (EquipmentData) System.Convert.ChangeType(data, typeof(EquipmentData));
    }
}
