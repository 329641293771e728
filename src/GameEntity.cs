/*
 * Base for physics entities. Each frame it caches the Rigidbody2D and Collider2D, normalizes the
 * facing angle, optionally locks rotation to it and derives a unit trajectory. It then applies
 * thrust and runs the subclass's EntityUpdate.
 */
using UnityEngine;

public abstract class GameEntity : MonoBehaviour
{
    public Vector3 trajectory = new Vector3(0f, 0f, 0f);
    public Vector3 momentum = new Vector3(0f, 0f, 0f);
    public Vector3 facing = new Vector3(0f, 0f, 0f);

    public float acceleration = 1f;
    public float weight = 1f;
    public float drag = 0.2f;

    public bool thrustState;

    public bool lockRotation = true;
    public bool checkHit = true;

    public Rigidbody2D physics;
    public Collider2D collider;

    public bool isHit;

    public abstract Vector2 getForce();

    public abstract float getWeight();

    public abstract void EntityUpdate();

    protected GameEntity()
    {
    }

    private void Update()
    {
        if (this.physics == null) {
            this.physics = GetComponent<Rigidbody2D> ();
            this.collider = GetComponent<Collider2D> ();
        }
        // Only angles above 360 are wrapped, so 370 becomes 10. The x and y of facing are reset to
        // zero, and negative angles stay as they are.
        if (this.facing.z > 360f) {
            this.facing = new Vector3(0f, 0f, this.facing.z % 360f);
        }
		if( lockRotation ) {
        	transform.rotation = Quaternion.Euler (this.facing * -1f);
		}
        // Converts degrees to a direction in which 0 points along +y and 90 points along +x.
        this.trajectory = new Vector3(Mathf.Sin(this.facing.z * Mathf.PI / 180f), Mathf.Cos(this.facing.z * Mathf.PI / 180f), 0f);
        if (this.thrustState) {
            this.physics.AddForce (this.acceleration * transform.up);
        }
        this.EntityUpdate ();
    }
}
