/*
 * Flak turret on simpleBuilding. Start wires references and layers an AnimatorOverrideController
 * on the base controller so the three assigned clips replace n-explode, n-idle and n-shoot; it
 * also fills a 3x3 rotation table. Update fires once per cycle within a y band, toggles the firing
 * flag around each shot, and handles death once by scoring and starting the explosion.
 */
using UnityEngine;
using TALLEDEX.Pool;

public class smallTurret : simpleBuilding
{
    public AnimationClip IdleState;
    public AnimationClip FireState;
    public AnimationClip DieState;
    protected AnimatorOverrideController baseAnim;
    protected RuntimeAnimatorController dynamicAnim;
    protected GameObjectPool shotType;
    protected GameObject currentShot;
    protected Vector3[][] refarray;
    protected bool shootingState;

	// Use this for initialization
	void Start ()
	{
        system = FindObjectOfType<sysControl>();
        shotType = GameObject.Find("FlakPool").GetComponent<GameObjectPool>();

        anim = GetComponent<Animator>();

        dynamicAnim = anim.runtimeAnimatorController;


        baseAnim = new AnimatorOverrideController();
        // GetEffectiveController unwraps any existing override layers, so the new override sits
        // directly on the base controller instead of stacking on an earlier one.
        baseAnim.runtimeAnimatorController = GetEffectiveController(anim);

        hp = hpMax;

        baseAnim["n-explode"] = DieState;
        baseAnim["n-idle"] = IdleState;
        baseAnim["n-shoot"] = FireState;
        anim.runtimeAnimatorController = baseAnim;


        // Indexed by target.x+1 then target.y+1, so each component must truncate to -1, 0 or 1;
        // target (-1,1) picks [0][2], a 75 degree turn about z.
        refarray = new Vector3[3][];
        refarray[0] = new Vector3[3];
        refarray[1] = new Vector3[3];
        refarray[2] = new Vector3[3];

        refarray[0][0] = new Vector3(0, 0, 110);
        refarray[0][1] = new Vector3(0, 0, 65);
        refarray[0][2] = new Vector3(0, 0, 75);
        refarray[1][0] = new Vector3(0, 0, 180);
        refarray[1][1] = new Vector3(0, 0, 0);
        refarray[1][2] = new Vector3(0, 0, 0);
        refarray[2][0] = new Vector3(0, 0, -110);
        refarray[2][1] = new Vector3(0, 0, -65);
        refarray[2][2] = new Vector3(0, 0, -75);
    }

    void Update()
    {
        if (this.transform.position.y < 50.0f)
        {
            if (this.transform.position.y > -45.0f)
            {
                timeAcc += Time.deltaTime;

                // A cycle lasts fireDelay + 1 seconds. At 5.5 s by default one shot fires, and at
                // 6.5 s the timer resets and endShooting clears the firing flag. Outside the y
                // band the timer pauses without resetting.
                if (timeAcc >= fireDelay && hp > 0.0f && !shootingState )
                {
                    shootingState = true;
                    shooting();
               }
                if (timeAcc >= fireDelay + 1.0f)
                {
                    timeAcc = 0.0f;
                    shootingState = false;
                    endShooting();

              }
            }
        }

        if (hp <= 0.0f && !dead)
        {
            anim.SetBool("dead", true);

            system.score += pointValue;
            StartCoroutine(exploding());
            
            dead = true;
            gameObject.tag = "Untagged";
        }
        
    }

    /// <summary>
    /// Follows runtimeAnimatorController through nested override controllers and returns the first
    /// controller that is not an override. A plain controller comes back as is, and null stays
    /// null.
    /// </summary>
    public RuntimeAnimatorController GetEffectiveController(Animator animator)
    {
        RuntimeAnimatorController controller = animator.runtimeAnimatorController;
        AnimatorOverrideController overrideController = controller as AnimatorOverrideController;

        while (overrideController != null)
        {
            controller = overrideController.runtimeAnimatorController;
            overrideController = controller as AnimatorOverrideController;
        }

        return controller;
    }

    protected void shooting()
    {
        anim.SetBool("firing", true);
        currentShot = shotType.fetch(false);
        currentShot.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        currentShot.transform.rotation = gameObject.transform.rotation;

        currentShot.GetComponent<Renderer>().enabled = true;

        WeaponShot sScript = currentShot.GetComponent<WeaponShot>();

        currentShot.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        currentShot.transform.rotation = Quaternion.Euler(refarray[(int)target.x + 1][(int)target.y + 1]);
        // The shot is offset 4 units along its rotated up axis, then parented to the turret with
        // its world pose kept, so afterwards it moves with the turret.
        currentShot.transform.position = this.transform.position + currentShot.transform.up * 4.0f;
        currentShot.transform.SetParent(transform, true);

        sScript.shipID = -1;
        sScript.direction = 1;
        sScript.team = 1;

        currentShot.SetActive(true);
    }

    protected void endShooting()
    {
        anim.SetBool("firing", false);

        currentShot = null;
    }
}
