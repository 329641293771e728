/*
 * Bomb shot that fires a ring of eight pooled projectiles every shotSpeed seconds while inside the
 * vertical play range, and parents them to itself. Start caches the explosion pool and the ammo
 * pool by scene object name. FixedUpdate handles the wake, the range check and the firing timer.
 * doShoot sets each projectile's rotation, owner, team and position.
 */
using UnityEngine;
using TALLEDEX.Pool;
public class flackbomb : WeaponShot {
	public float shotSpeed = 1;
	public string flakPool = "FlakPool";
	public Quaternion angle;
	private float shotAccum;
	private GameObjectPool ammoPool;

	// Use this for initialization
	public void Start () {
		initPos = new Vector3(0,0,0);
		initRot = Quaternion.identity;
		initScl = new Vector3(1,1,1);
		GameObject tempr = GameObject.Find(poolName);
		if (tempr != null) {
			explosion = GameObject.Find(poolName).GetComponent<GameObjectPool>();
		}
		tempr = GameObject.Find(flakPool);
		if (tempr != null) {
			ammoPool = GameObject.Find(flakPool).GetComponent<GameObjectPool>();
		}
	}
	
	// Update is called once per frame
	public void FixedUpdate () {
		if (triggerWake) {

			this.transform.GetChild(0).gameObject.SetActive( true );
			triggerWake = false;
			stopSpawn = false;
		}
		if (this.transform.position.y > 45 || this.transform.position.y < -44) {
			stopSpawn =true;

			OnSDestroy();
		} else {

			// The accumulator keeps the remainder, so with shotSpeed 1 and steps of 0.02 the ring
			// fires every 50 steps without drift.
			shotAccum += Time.deltaTime;
			if( shotAccum >= shotSpeed ){
				shotAccum -= shotSpeed;
				// Eight projectiles at 45-degree steps, from 0 to 315, cover a full circle.
				GameObject obj = ammoPool.fetch();
				doShoot(obj,0);


				obj = ammoPool.fetch();
				doShoot(obj,45);

				obj = ammoPool.fetch();
				doShoot(obj,90);

				obj = ammoPool.fetch();
				doShoot(obj,135);

				obj = ammoPool.fetch();
				doShoot(obj,180);

				obj = ammoPool.fetch();
				doShoot(obj,225);

				obj = ammoPool.fetch();
				doShoot(obj,270);


				obj = ammoPool.fetch();
				doShoot(obj,315);

			}

		}
		if( rigid.velocity.magnitude < (31*transform.up*direction).magnitude)
		{
			rigid.velocity = 15*transform.up*direction;
		}

	}

	public void doShoot(GameObject shot,float rotation)
	{
		GameObject rocket = shot;

		rocket.transform.localScale = new Vector3(rocket.transform.localScale.x,rocket.transform.localScale.y,rocket.transform.localScale.z);
		// The given angle is added to the projectile's current z rotation.
		rocket.transform.Rotate(0,0,rotation);

		rocket.GetComponent<Renderer>().enabled = true;
		WeaponShot wpShot = rocket.GetComponent<WeaponShot>();
		wpShot.direction = -1;
		wpShot.shipID = shipID;
		// Placed five units out along its new up axis, so the ring starts around the bomb rather
		// than on it.
		rocket.transform.position = this.transform.position+rocket.transform.up*5;

		// The cast truncates the x scale. A scale of -1 gives hdirection 1, and any scale strictly
		// between -1 and 1 gives 0.
		wpShot.hdirection = (int)this.transform.localScale.x * wpShot.direction;
		wpShot.team = team;

		rocket.transform.SetParent(transform);
		
		
	}
	public void OnApplicationQuit() {
		stopSpawn = true;
	}
	public override void setParam(float value)
	{
		angle = Quaternion.Euler(new Vector3(transform.rotation.x,transform.rotation.y,value));
		transform.rotation = angle;
	}
	public override void setParam(float value,float angle)
	{
		
	}
}
