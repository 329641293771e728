using UnityEngine;

public class rocket0 : WeaponShot {

	//---------
	// Preloads the necessary game objects
	//---------
	public void Start () {
		
		initPos = new Vector3 (0, 0, 0);
		initRot = Quaternion.identity;
		initScl = new Vector3 (1, 1, 1);
		//Sets the Explosion pool so that it can use some basic functions to launch the explosions (only once should be enough)
		if (GameObject.Find(poolName) != null) {
			explosion = GameObject.Find(poolName).GetComponent<TALLEDEX.Pool.GameObjectPool>();
		}

	}
	//---------
	// Every frame move the shot along its direction and check what is in front of it
	//---------
	public void Update () {

		if (triggerWake) {
			this.transform.GetChild(0).gameObject.SetActive(true);
			triggerWake = false;
			stopSpawn = false;
		}

		//If we're off the edge of each map, destroy us
		if (this.transform.position.y > 65 || this.transform.position.y < -64) {
			stopSpawn = true;
			OnSDestroy ();
		} else {
			defaultVector =  this.transform.up;

			moveShot ();
			
			checkFront ();
		}

	}

	public void OnApplicationQuit () {
		stopSpawn = true;
	}

	public override void setParam(float value){

	}

	public override void setParam(float value, float angle){
	}

}
