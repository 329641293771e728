/*
 * Item wrapper for SystemData; asking GetData for a type the data is not throws
 * InvalidCastException.
 */
using UnityEngine;

[System.Serializable]
public class SystemItem : ItemAbstract {

    public SystemItem(SystemData data) {

        this.data = data;
    }

    public SystemItem(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }

    public override T GetData<T>() {

        return (T) (object) this.data;
    }

    public override void SetData<T>(T data) {

        this.data = (SystemData) System.Convert.ChangeType(data, typeof(SystemData));
    }

}
