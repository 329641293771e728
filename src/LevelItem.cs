/*
 * Item wrapper for LevelData. GetData returns the stored data cast to the requested type, and
 * deserialization runs in the base class.
 */
using UnityEngine;

[System.Serializable]
public class LevelItem : ItemAbstract {

	public LevelItem(LevelData data) {

		this.data = data;

	}

    public LevelItem(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }

    public override T GetData<T>() {

        return (T) (object) this.data;
    }

    public override void SetData<T>(T data) {

        this.data = (LevelData) System.Convert.ChangeType(data, typeof(LevelData));
    }

}
