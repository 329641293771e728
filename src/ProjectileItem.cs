/*
 * Wraps ProjectileData so projectiles can be held as items; access and serialization follow the
 * same pattern as the other item wrappers.
 */
using UnityEngine;

[System.Serializable]
public class ProjectileItem : ItemAbstract {

	public ProjectileItem(ProjectileData data) {

		this.data = data;

	}

    public ProjectileItem(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }

    public override T GetData<T>() {

        return (T) (object) this.data;
    }

    public override void SetData<T>(T data) {

        this.data = (ProjectileData) System.Convert.ChangeType(data, typeof(ProjectileData));
    }

}
