/*
 * A building turret that periodically fires a beam from the scene's BeamPool and plays fire, idle
 * and death clips through an AnimatorOverrideController. Start wraps the animator's base
 * controller, swaps in the three clips and builds a 3x3 table of rotations. Update fires while the
 * turret's y lies between -45 and 50 and handles death scoring once.
 */
using UnityEngine;

public class largeTurret : simpleBuilding {
	
	public UnityEngine.AnimationClip FireState;
	public UnityEngine.AnimationClip IdleState;
	public UnityEngine.AnimationClip DieState;

	protected AnimatorOverrideController baseAnim;
	protected RuntimeAnimatorController dynamicAnim;
	protected TALLEDEX.Pool.GameObjectPool shotType;
	protected GameObject currentShot;
	protected Vector3[][] refarray;
	protected bool shootingState;

	// Use this for initialization
	void Start () {
		system = FindObjectOfType<sysControl> ();
        shotType = GameObject.Find("BeamPool").GetComponent<TALLEDEX.Pool.GameObjectPool>();
	
		anim = GetComponentInChildren<Animator>();
		dynamicAnim = anim.runtimeAnimatorController;

		baseAnim = new UnityEngine.AnimatorOverrideController ();
		// The override is built on the innermost base controller, so an existing chain of
		// overrides is replaced rather than nested.
		baseAnim.runtimeAnimatorController = GetEffectiveController (anim);

		hp = hpMax;

		// The keys name clips in the base controller; the assigned clips play in their place.
		baseAnim["n-explode"] = DieState;
		baseAnim["n-idle"] = IdleState;
		baseAnim["n-shoot"] = FireState;

		anim.runtimeAnimatorController = baseAnim;
		// The rotation table is indexed by target.x+1 and target.y+1, so the target components
		// must be -1, 0 or 1; target (1, -1) picks refarray[2][0], a -110 degree z rotation.
		refarray = new Vector3 [3][]; 
		refarray [0] = new Vector3[3];
		refarray [1] = new Vector3[3];
		refarray [2] = new Vector3[3];
		refarray [0] [0] = new Vector3 (0, 0, 110);
		refarray [0] [1] = new Vector3 (0, 0, 65);
		refarray [0] [2] = new Vector3 (0, 0, 75);
		refarray [1] [0] = new Vector3 (0, 0, 180);
		refarray [1] [1] = new Vector3 (0, 0, 0);
		refarray [1] [2] = new Vector3 (0, 0, 0);
		refarray [2] [0] = new Vector3 (0, 0, -110);
		refarray [2] [1] = new Vector3 (0, 0, -65);
		refarray [2] [2] = new Vector3 (0, 0, -75);
	}
	
	// Update is called once per frame
	void Update () {
		if (transform.position.y < 50) {
			if(transform.position.y > -45){
				timeAcc += Time.deltaTime;
				// Fires once when timeAcc reaches fireDelay, and shootingState blocks repeats
				// until the cycle resets one second later; with fireDelay 2, it fires at 2 s and
				// the timer resets at 3 s.
				if (timeAcc >= fireDelay && hp > 0 && !shootingState) {
					shootingState = true;
					shooting ();
				}
				if (timeAcc >= fireDelay + 1) {
					timeAcc = 0;
					shootingState = false;
					endShooting ();
				}
			}
		} 

		// The dead flag makes the score award, the explosion coroutine and the untagging happen
		// only once.
		if (hp <= 0 && !dead) {
			anim.SetBool("dead",true);
			system.score += pointValue;
			StartCoroutine (exploding ());
			dead = true;
			gameObject.tag = "Untagged";
		}
	}

	public RuntimeAnimatorController GetEffectiveController( Animator animator ) {
		RuntimeAnimatorController controller = animator.runtimeAnimatorController;
		AnimatorOverrideController overrideController = controller as AnimatorOverrideController;
		// Follows nested override controllers down to the underlying RuntimeAnimatorController.
		while (overrideController != null) {
			controller = overrideController.runtimeAnimatorController;
			overrideController = controller as AnimatorOverrideController;
		}
		return controller;
	}

	protected void shooting(){
		anim.SetBool ("firing", true);
		currentShot = shotType.fetch(false);
        currentShot.transform.localScale = new Vector3(1f,1f,1f);
        currentShot.transform.rotation = gameObject.transform.rotation;
        currentShot.GetComponent<Renderer>().enabled = true;
        WeaponShot s = currentShot.GetComponent<WeaponShot>();
        // Beam length is fixed at 71: the scale adds 71 along transform.up, and the position
        // places the beam's center 42.5 units out along its own up, which is half its length plus
        // 7.
        float value = 71f;
        s.setParam (Mathf.Min(value,71f));
        currentShot.transform.localScale = new Vector3(1f,1f,1f)+(transform.up*value);
        currentShot.transform.rotation = Quaternion.Euler (refarray [((int)target.x + 1)] [((int)target.y + 1)]);
        currentShot.transform.position = transform.position+(currentShot.transform.up*((value/2)+7));
        // Parented with its world position kept, so the beam follows the turret as it moves.
        currentShot.transform.SetParent(transform,true);
        s.shipID = -1;
		s.direction = 1;
		s.team = 1;
        // Activated only after position, rotation and shot parameters are all set.
        currentShot.SetActive (true);
	}

	protected void endShooting(){
		// Clearing firing lets the animator leave the shoot state.
		anim.SetBool ("firing",false);
		currentShot = null;
	}
}
