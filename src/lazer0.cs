/*
 * Beam that sizes itself to the first thing it hits. Each Update it raycasts up to 71 units along
 * up times direction against the block, building and shield layers. It destroys the first
 * qualifying enemy block or damages the first building. It then rescales and shifts itself so its
 * length matches the distance found.
 */
using UnityEngine;
using TALLEDEX.Pool;

public class lazer0 : WeaponShot {
	public Vector3 startPos;
	protected float limiter;//Works for accuracy but not for laser death time managment.	
	/// <summary>
	/// Length applied at the last resize; forceScan compares the new limiter with it to decide
	/// whether to rescale.
	/// </summary>
	protected float limterOnUpdate;

	// Use this for initialization
	public void Start () {
		initPos = this.transform.position;
		initRot = this.transform.rotation;
		initScl = this.transform.lossyScale;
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
		forceScan();
	}

	public void forceScan()
	{
		int layerMask = 1 << LayerMask.NameToLayer("Block") | 1<< LayerMask.NameToLayer("Buildings") | 1 << LayerMask.NameToLayer("Shields");								
		
		float scaler = 0.5f;
		
		// The ray starts half the current length back along the beam, offset half a unit along
		// -right, and runs 71 units.
		RaycastHit2D[] hits = Physics2D.RaycastAll(this.transform.position- ( (this.transform.up*direction)*(limterOnUpdate*scaler)+this.transform.right*scaler), this.transform.up*direction, 71, layerMask);
		float tempLimiter = 71;
		if(hits.Length>0) {
			for(int i = 0 ;i< hits.Length;i++)
			{	
				if(hits[i].collider.gameObject.tag != "Building" )
				{

					Base_Block block = hits[i].collider.gameObject.GetComponent<Base_Block>();
					if(block != null )
					{
						//For the love of god remove shield
						if(block.shipID!=shipID)
						{
							// && binds tighter than ||, so a block with no parentScript always
							// qualifies. Otherwise its ship must be on another team, not blinking
							// and unshielded.
							if(block.parentScript==null|| block.parentScript.teamID!=team&&block.parentScript.blinking==false&&block.parentScript.shieldActive == false)
							{
								tempLimiter = Vector2.Distance(this.transform.position-((this.transform.up*direction)*(this.transform.localScale.y*(scaler))),hits[i].transform.position);
								// Shield blocks stop the beam but are not destroyed.
								if(block.isShield == false)
								{
									block.OnSDestroy(false);
								}
								if(destroyOnShipImpact)
									{
									OnSDestroy();
								}
								// Only the first qualifying block is handled; the beam ends there.
								break;
							}
						}
					}
				}else 
				{//for buildings
					simpleBuilding building = hits[i].collider.gameObject.GetComponent<simpleBuilding>();
					if(building!= null)
					{

						if (building.ishit(this.gameObject,Time.deltaTime)) {
							tempLimiter = Vector2.Distance(this.transform.position-((this.transform.up*direction)*(this.transform.localScale.y*(scaler))),hits[i].transform.position);

							if(destroyOnShipImpact)
							{
								OnSDestroy();
							}
						}


						// The first building with a simpleBuilding stops the scan even when ishit
						// returns false; the length then stays 71.
						break;
					}
					
				}
			}
		}
		

		limiter = tempLimiter;
		// Resizing runs only when the length changed, for example from 71 to 30 when a block is
		// hit at distance 30.
		if( limterOnUpdate != limiter)
		{
			
			Transform par = this.transform.parent;
			// With the beam detached and its rotation zeroed, up, right and forward are the world
			// axes. The scale therefore becomes (1, limiter*direction, 1) in world units, and
			// SetParent keeps that world scale on reattach.
			this.transform.SetParent(null);
			
			Quaternion tempRotation = this.transform.rotation; 
			this.transform.rotation= Quaternion.Euler(new Vector3(0,0,0));

			this.transform.localScale = limiter*this.transform.up*direction+this.transform.right*1+this.transform.forward*1;

			this.transform.SetParent(par);
			// Moves the beam by half the change along the still-zeroed up, which is world y.
			// Shrinking from 71 to 30 moves it by -20.5 times direction.
			this.transform.position = this.transform.position+(this.transform.up*direction*(limiter*0.5f))-(this.transform.up*direction*(limterOnUpdate*0.5f));
			this.transform.rotation = tempRotation;
			limterOnUpdate = limiter;
			Debug.Log("lim at::: "+limiter);
		}

		
		//make it resize
	}

//makes sure that objects are not left hanging
	public void OnApplicationQuit() {
		stopSpawn = true;
	}
	public override void setParam(float value)
	{
		// Sets the initial length. Both limiter fields are set, so the next scan resizes only if
		// the hit distance differs.
		this.transform.localScale = new Vector3(1, value*direction, 1);
		limiter = value;
		limterOnUpdate = value;

	}
	public override void setParam(float value,float angle)
	{
		// Mathf.Sin and Cos take radians, so angle is in radians and value is split into x and y
		// scale parts.
		float nX = Mathf.Sin(angle)*(value*direction);
		float nY = Mathf.Cos(angle)*(value*direction);
		
		this.transform.localScale = new Vector3(nX, nY, 1);
		limiter = value;
		limterOnUpdate = value;
	}
}
