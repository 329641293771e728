using UnityEngine;

public class orbBomb : WeaponShot {

	public Quaternion angle;
	public float initAngle;
	public float startAngle;
	public float startAngleB;
	public float spin;
	public Vector3 startPos;

	public GameObject secodaryImg;
	
	//---------
	// Preloads the necessary game objects
	//---------
	public void Start () {
		
		initPos = this.transform.position;
		initRot = this.transform.rotation;
		initScl = this.transform.localScale;
		//Sets the Explosion pool so that it can use some basic functions to launch the explosions (only once should be enough)
		if (GameObject.Find(poolName) != null) {
			explosion = GameObject.Find(poolName).GetComponent<TALLEDEX.Pool.GameObjectPool>();
		}
	}
 
	//---------
	// Every frame spin the orb and check what is in front of it
	//---------
	public void Update () {

		startAngle += spin * Time.deltaTime * 10;

		angle = Quaternion.Euler(new Vector3(0, 0, startAngle));
		this.transform.rotation = angle;

		startAngleB -= spin * Time.deltaTime * 20;
		angle = Quaternion.Euler(new Vector3(0, 0, startAngle));


		this.transform.localScale = new Vector3(1 , 1 , 1);
		
		checkFront ();

	}

	//---------
	//	This function casts four rays to check if anything with a shield is in front of the weapon.
	//	Casting a few rays is way faster than calcualting a larger bounds as there is always going to be a section of the arc without a straight line.
	//---------
	public void checkFront(){

		bool hitOne				= false;
		RaycastHit2D hitRay0;
		RaycastHit2D hitRay1;
		RaycastHit2D hitRay0Right;
		RaycastHit2D hitRay1Right;

		//Takes care of the weapons. We need some more prerequisites because the weapons collide with their 
		//own ship, which would delete the shot.
		hitRay0 = Physics2D.Raycast (
			(Vector2) this.transform.position + new Vector2 (7, 7),
			(Vector2) this.transform.up * direction,
			-7,
			1 << LayerMask.NameToLayer ("Weapon")
		);
		hitRay1 = Physics2D.Raycast (
			(Vector2) this.transform.position + new Vector2 (-7, -7),
			(Vector2) this.transform.up * direction,
			7,
			1 << LayerMask.NameToLayer ("Weapon")
		);
		hitRay0Right = Physics2D.Raycast (
			(Vector2) this.transform.position + new Vector2 (7, 7),
			(Vector2) this.transform.right * direction,
			-7,
			1 << LayerMask.NameToLayer ("Weapon")
		);
		hitRay1Right = Physics2D.Raycast (
			(Vector2) this.transform.position + new Vector2 (-7, -7),
			(Vector2) this.transform.right * direction,
			7,
			1 << LayerMask.NameToLayer ("Weapon")
		);

		//RayO is for the left hand side
		if ( hitRay0 && hitRay0.collider != null && hitRay0.collider.gameObject != null && this.gameObject != null && this.gameObject.tag != null) {
			//Do the enemy and allied tags match if the opponent is a target?
			if (hitRay0.collider.gameObject.tag != this.gameObject.tag) {
				
				WeaponShot shotScript = hitRay0.collider.gameObject.GetComponent<WeaponShot> ();
				//Is this shot a candidate for testing?
				if(shotScript != null && shotScript.shipID != shipID && shotScript.team != team){
					if(shotScript.destroyOnWeaponImpact){
						shotScript.OnSDestroy();
					}
					if(destroyOnWeaponImpact){
						OnSDestroy();
					}
				}
				else{
					hitOne = true;
				}
			}
			else{
				hitOne = true;
			}
		}
		else if ( hitRay1 && hitRay1.collider != null && hitRay1.collider.gameObject != null && this.gameObject != null) {
			if (hitRay1.collider.gameObject.tag != this.gameObject.tag) {

				WeaponShot shotScript = hitRay1.collider.gameObject.GetComponent<WeaponShot> ();
				//Is this shot a candidate for testing?
				if(shotScript != null && shotScript.shipID != shipID && shotScript.team != team){
					
					if(shotScript.destroyOnWeaponImpact){
						shotScript.OnSDestroy();
					}
					if(destroyOnWeaponImpact){
						OnSDestroy();
					}
				}
				else{
					hitOne = true;
				}
			}
			else{
				hitOne = true;
			}
		}
		else if ( hitRay0Right && hitRay0Right.collider != null && hitRay0Right.collider.gameObject != null && this.gameObject != null) {
			if (hitRay0Right.collider.gameObject.tag != this.gameObject.tag) {

				WeaponShot shotScript = hitRay0Right.collider.gameObject.GetComponent<WeaponShot> ();
				//Is this shot a candidate for testing?
				if(shotScript != null && shotScript.shipID != shipID && shotScript.team != team){
					
					if(shotScript.destroyOnWeaponImpact){
						shotScript.OnSDestroy();
					}
					if(destroyOnWeaponImpact){
						OnSDestroy();
					}
				}
				else{
					hitOne = true;
				}
			}
			else{
				hitOne = true;
			}
		}
		else if ( hitRay1Right && hitRay1Right.collider != null && hitRay1Right.collider.gameObject != null && this.gameObject != null) {
			if (hitRay1Right.collider.gameObject.tag != this.gameObject.tag) {

				WeaponShot shotScript = hitRay1Right.collider.gameObject.GetComponent<WeaponShot> ();
				//Is this shot a candidate for testing? And is it a candidate for removal?
				if(shotScript != null && shotScript.shipID != shipID && shotScript.team != team){
					
					if(shotScript.destroyOnWeaponImpact){
						shotScript.OnSDestroy();
					}
					if(destroyOnWeaponImpact){
						OnSDestroy();
					}
				}
				else{
					hitOne = true;
				}
			}
			else{
				hitOne = true;
			}
		}
		else{
			hitOne = true;
		}
		if (hitOne) {
			
			hitRay0 = Physics2D.Raycast (
				(Vector2) this.transform.position + new Vector2 (7, 7),
				(Vector2) this.transform.up * direction,
				-7,
				1 << LayerMask.NameToLayer ("Block") | 1 << LayerMask.NameToLayer ("Shields") | 1 << LayerMask.NameToLayer ("Buildings")
			);
			hitRay1 = Physics2D.Raycast (
				(Vector2) this.transform.position + new Vector2 (-7, -7),
				(Vector2) this.transform.up * direction,
				7,
				1 << LayerMask.NameToLayer ("Block") | 1 << LayerMask.NameToLayer ("Shields") | 1 << LayerMask.NameToLayer ("Buildings")
			);
			hitRay0Right = Physics2D.Raycast (
				(Vector2) this.transform.position + new Vector2 (7, 7),
				(Vector2) this.transform.right * direction,
				-7,
				1 << LayerMask.NameToLayer ("Block") | 1 << LayerMask.NameToLayer ("Shields") | 1 << LayerMask.NameToLayer ("Buildings")
			);
			hitRay1Right = Physics2D.Raycast (
				(Vector2) this.transform.position + new Vector2 (-7, -7),
				(Vector2) this.transform.right * direction,
				7,
				1 << LayerMask.NameToLayer ("Block") | 1 << LayerMask.NameToLayer ("Shields") | 1 << LayerMask.NameToLayer ("Buildings")
			);

			//RayO is for the left hand side
			if ( hitRay0 ) {
				//Check the Block Script, as buildings have no such script
				if(hitRay0.collider.gameObject.tag != "Building"){
					Base_Block shotScript = hitRay0.collider.gameObject.GetComponent<Base_Block> ();
					//Is this shot a candidate for testing?
					if (shotScript != null && shotScript.shipID != shipID) {
						if(shotScript.parentScript == null || (shotScript.parentScript.teamID != team && shotScript.parentScript.blinking == false  && shotScript.parentScript.shieldActive == false)){
							shotScript.OnSDestroy(false);
							if(destroyOnShipImpact){
								OnSDestroy();
							}
						}
					}
				}
				else{
					simpleBuilding shotScript = hitRay0.collider.gameObject.GetComponent<simpleBuilding> ();
					if(shotScript != null && shotScript.ishit(this.gameObject, 1f) == true && destroyOnShipImpact){
						OnSDestroy();
					}
				}
			}
			else if ( hitRay1) {
				if(hitRay1.collider.gameObject.tag != "Building"){
					Base_Block shotScript = hitRay1.collider.gameObject.GetComponent<Base_Block> ();
					//Is this shot a candidate for testing? And is it a candidate for removal?
					if (shotScript != null && shotScript.shipID != shipID) {
						if(shotScript.parentScript == null || (shotScript.parentScript.teamID != team && shotScript.parentScript.blinking == false  && shotScript.parentScript.shieldActive == false)){
							shotScript.OnSDestroy(false);
							if(destroyOnShipImpact){
								OnSDestroy();
							}
						}
					}
				}
				else{
					simpleBuilding shotScript = hitRay1.collider.gameObject.GetComponent<simpleBuilding> ();
					if(shotScript != null && shotScript.ishit(this.gameObject, 1f) == true && destroyOnShipImpact){
						OnSDestroy();
					}
				}
			}
			else if ( hitRay0Right) {

				if(hitRay0Right.collider.gameObject.tag != "Building"){
					Base_Block shotScript = hitRay0Right.collider.gameObject.GetComponent<Base_Block> ();
					//Is this shot a candidate for testing? And is it a candidate for removal?
					if (shotScript != null && shotScript.shipID != shipID) {
						if(shotScript.parentScript == null || (shotScript.parentScript.teamID != team && shotScript.parentScript.blinking == false  && shotScript.parentScript.shieldActive == false)){
							shotScript.OnSDestroy(false);
							if(destroyOnShipImpact){
								OnSDestroy();
							}
						}
					}
				}
				else{
					simpleBuilding shotScript = hitRay0Right.collider.gameObject.GetComponent<simpleBuilding> ();
					if(shotScript != null && shotScript.ishit(this.gameObject, 1f) == true && destroyOnShipImpact){
						OnSDestroy();
					}
				}
			}
			else if ( hitRay1Right) {

				if(hitRay1Right.collider.gameObject.tag != "Building"){
					Base_Block shotScript = hitRay1Right.collider.gameObject.GetComponent<Base_Block> ();
					//Is this shot a candidate for testing? And is it a candidate for removal?
					if (shotScript != null && shotScript.shipID != shipID) {
						if(shotScript.parentScript == null || (shotScript.parentScript.teamID != team && shotScript.parentScript.blinking == false  && shotScript.parentScript.shieldActive == false)){
							shotScript.OnSDestroy(false);
							if(destroyOnShipImpact){
								OnSDestroy();
							}
						}
					}
				}
				else{
					simpleBuilding shotScript = hitRay1Right.collider.gameObject.GetComponent<simpleBuilding> ();
					if(shotScript != null && shotScript.ishit(this.gameObject, 1f) == true && destroyOnShipImpact){
						OnSDestroy();
					}
				}
			}
		}
	}

	public void OnApplicationQuit () {
		stopSpawn = true;
	}

	public override void setParam(float value){
		spin = value;
		startAngle = 0;
		startAngleB = 0;
	}

	public override void setParam(float value, float angle){
	}

}
