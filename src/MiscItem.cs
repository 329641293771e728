/*
 * Item wrapper for MiscData. Its data is restored through the base serialization constructor and
 * set through Convert.ChangeType.
 */
using UnityEngine;

[System.Serializable]
public class MiscItem : ItemAbstract {

    public MiscItem(MiscData data) {

        this.data = data;
    }

    public MiscItem(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }

    public override T GetData<T>() {

        return (T) (object) this.data;
    }

    public override void SetData<T>(T data) {

        this.data = (MiscData) System.Convert.ChangeType(data, typeof(MiscData));
    }
}
