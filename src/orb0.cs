/*
 * Diagonal pooled shot. After a wake it re-enables its first child. Each frame it moves along up
 * plus right times hdirection and checks ahead. It despawns once y leaves -44 to 45 or the
 * absolute value of x exceeds 65.
 */
using UnityEngine;
using TALLEDEX.Pool;

public class orb0 : WeaponShot {

	// Use this for initialization
	public void Start () {
		initPos = new Vector3(0,0,0);
		initRot = Quaternion.identity;
		initScl = new Vector3(1,1,1);
		GameObject tempr = GameObject.Find(poolName);
		if (tempr != null) {
			explosion = GameObject.Find(poolName).GetComponent<GameObjectPool>();
		}
	}
	
	// Update is called once per frame
	public void Update () {
		if (triggerWake) {

			this.transform.GetChild(0).gameObject.SetActive( true );
			triggerWake = false;
			stopSpawn = false;
		}
		if (this.transform.position.y > 45 || this.transform.position.y < -44 ||Mathf.Abs( this.transform.position.x )>65) {
			stopSpawn =true;
			OnSDestroy();
		} else {
			// With hdirection 0 the path runs straight along the shot's up axis; with 1 or -1 it
			// slants 45 degrees to that side.
			defaultVector = this.transform.up+this.transform.right*this.hdirection;
			moveShot();
			checkFront();
		}
	}

	public void OnApplicationQuit() {
		stopSpawn = true;
	}
	public override void setParam(float value)
	{
		
	}
	public override void setParam(float value,float angle)
	{
		
	}
}
