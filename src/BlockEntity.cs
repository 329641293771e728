/*
 * Lets a block switch each frame between being part of a parent blueprint and floating free, and
 * trades momentum with other entities on trigger contact. Attached blocks act as kinematic
 * triggers and report the blueprint's momentum and mass, while loose ones are solid dynamic bodies
 * that report their own.
 */
using UnityEngine;

public class BlockEntity : GameEntity
{
	public int parentID;
	public int maxHp = 10;
	public int curHp;
	public enum state { ATTACHED, LOOSE };
	public state currentState;
	public BlueprintEntity blueprint;
	public bool[] Powered = new bool[4];

	public void Start ()
	{
		if (this.transform.parent != null) {
			this.blueprint = this.transform.parent.GetComponent<BlueprintEntity> ();
			this.currentState = state.ATTACHED;
		}
		curHp = maxHp;
	}

	public override void EntityUpdate ()
	{
		if (this.transform.parent == null) {
			this.physics.isKinematic = false;
			this.collider.isTrigger = false;
			this.currentState = state.LOOSE;
		} else {
			this.physics.isKinematic = true;
			this.collider.isTrigger = true;
			this.currentState = state.ATTACHED;
		}
	}

	public void OnTriggerEnter2D (Collider2D col)
	{
		Debug.Log ("trigger");
		// Each body receives the other's force minus its own. With this force (2,0) and the
		// other's (-1,0), this body gets (-3,0) and the other gets (3,0). The colliding object
		// must carry a GameEntity.
		Rigidbody2D body = this.blueprint != null ? this.blueprint.physics : this.physics;
		body.AddForce (col.gameObject.GetComponent<GameEntity> ().getForce ());
		col.gameObject.GetComponent<GameEntity> ().physics.AddForce (col.gameObject.GetComponent<GameEntity> ().getForce () * -1.0f);

		col.gameObject.GetComponent<GameEntity> ().physics.AddForce (this.getForce ());
		body.AddForce (this.getForce () * -1.0f);
		this.isHit = true;
	}

	public void OnTriggerStay2D(Collider2D col) {
		// Repeats the same exchange on every physics step while the contact lasts; OnTriggerExit2D
		// clears the flag.
		if (isHit) {
			Rigidbody2D body = this.blueprint != null ? this.blueprint.physics : this.physics;
			body.AddForce (col.gameObject.GetComponent<GameEntity> ().getForce ());
			col.gameObject.GetComponent<GameEntity> ().physics.AddForce (col.gameObject.GetComponent<GameEntity> ().getForce () * -1.0f);
			col.gameObject.GetComponent<GameEntity> ().physics.AddForce (this.getForce ());
			body.AddForce (this.getForce () * -1.0f);
		}
	}

	public void OnTriggerExit2D (Collider2D col)
	{
		this.isHit = false;
	}

	public void OnCollisionEnter2D (Collision2D col)
	{
		Debug.Log ("collission");
	}
	
	public override Vector2 getForce(){
		// Attached blocks report the whole blueprint's momentum, its velocity times mass, instead
		// of their own.
		if (this.currentState == state.ATTACHED) {
			return this.blueprint.getForce ();
		} else {
			return this.physics.velocity * this.getWeight();
		}
	}

	public override float getWeight(){
		if (this.currentState == state.ATTACHED) {
			return this.blueprint.getWeight();
		} else {
			return this.physics.mass;
		}
	}
}
