using UnityEngine;

public class rocketBomb : WeaponShot {

	public Quaternion angle;
	public float initAngle;
	public float startAngle;
	public float spin;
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
	// Every frame make small corrections to where the bullet is directed
	//---------
	public void Update () {

		if (triggerWake) {
			this.transform.GetChild(0).gameObject.SetActive(true);
			triggerWake = false;
			stopSpawn = false;
		}

		//If we're off the edge of each map, destroy us
		if (this.transform.position.y > 65 || this.transform.position.y < -64 || this.transform.position.x > 74 || this.transform.position.x < -74) {
			stopSpawn = true;
			OnSDestroy ();
		} else {
			startAngle += spin * Time.deltaTime * 12;
			angle = Quaternion.Euler(new Vector3(this.transform.rotation.x, this.transform.rotation.y, startAngle));
			this.transform.rotation = angle;

			defaultVector =  this.transform.up;
			
			if(Mathf.Abs((float)AngleDifference(startAngle % 360, initAngle % 360)) < 45){
				moveShot ();
			}
			else{
				floatShot();
			}
			
			checkFront ();
		}

	}

	public static double AngleDifference(float angle1, float angle2)
	{
		double diff = ( angle2 - angle1 + 180 ) % 360 - 180;
		return diff < -180 ? diff + 360 : diff;
	}

	public void OnApplicationQuit () {
		stopSpawn = true;
	}

	public override void setParam(float value){
		spin = Random.Range (-10f, 10f);
		startAngle = (value % 360) + (spin % 360);
		angle = Quaternion.Euler(new Vector3(this.transform.rotation.x, this.transform.rotation.y, startAngle));
		this.transform.rotation = angle;
		defaultVector =  this.transform.up;
		initAngle = startAngle;
	}

	public override void setParam(float value, float angle){
	}
}
