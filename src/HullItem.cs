/*
 * Wraps HullData as an item. The serialization constructor defers to the base class, and SetData
 * expects a value that is already HullData.
 */
using UnityEngine;

[System.Serializable]
public class HullItem : ItemAbstract {

    public HullItem(HullData hull_data) {

        this.data = hull_data;
    }

    public HullItem(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }

    public override T GetData<T>() {

        return (T) (object) this.data;
    }

    public override void SetData<T>(T data) {
        this.data = (HullData) System.Convert.ChangeType(data, typeof(HullData));
    }

}
