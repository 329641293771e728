/*
 * Spread shot that scans instead of moving. On each Update after the wake frame, it runs up to
 * seven checkLine calls from a point eight units behind it along up, each of length 16. The third
 * argument takes the values 0, -6, 6, -12, 12, -18 and 18, and scanning stops once hitCount
 * reaches hitlimit. It despawns when y leaves -44 to 45.
 */
using UnityEngine;

public class flak0 : WeaponShot {
	private float scanRange;
	public Quaternion angle;
	

	// Use this for initialization
	public void Start () {
		initPos = new Vector3(0,0,0);
		initRot = Quaternion.identity;
		initScl = new Vector3(1,2,1);
	}
	
	// Update is called once per frame
	public void Update () {
		if (triggerWake) {

			triggerWake = false;
			stopSpawn = false;
		}else
		{
			checkLine(this.transform.position-this.transform.up*8,16,0);
			if(hitCount<hitlimit)
			{
			checkLine(this.transform.position-this.transform.up*8,16,-6);
			}
			if(hitCount<hitlimit)
			{
			checkLine(this.transform.position-this.transform.up*8,16,6);
			}
			if(hitCount<hitlimit)
			{
			checkLine(this.transform.position-this.transform.up*8,16,-12);
			}
			if(hitCount<hitlimit)
			{
			checkLine(this.transform.position-this.transform.up*8,16,12);
			}
				if(hitCount<hitlimit)
			{
			checkLine(this.transform.position-this.transform.up*8,16,-18);
			}
			if(hitCount<hitlimit)
			{
					checkLine(this.transform.position-this.transform.up*8,16,18);
			}
		}

		if (this.transform.position.y > 45 || this.transform.position.y < -44) {
			stopSpawn =true;
			OnSDestroy();
		}
	}
	public void OnApplicationQuit() {
		stopSpawn = true;
	}
	public override void setParam(float value)
	{
		// Aims the shot, with value as the z angle in degrees.
		angle = Quaternion.Euler(new Vector3(transform.rotation.x,transform.rotation.y,value));
		transform.rotation = angle;
	}
	public override void setParam(float value,float angle)
	{
		
	}
}
