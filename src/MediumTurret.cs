/*
 * Plasma-bomb turret built on largeTurret. Start fills the inherited references, sets full health
 * and builds a 3x3 table of shot rotations. Update fires one pooled bomb per timer cycle while the
 * turret's y lies between -45 and 50. It handles death once by scoring, hiding the turret part and
 * starting the explosion.
 */
using UnityEngine;
using TALLEDEX.Pool;

public class mediumTurret : largeTurret
{
    public GameObject turret;

    void Start()
    {
        system = FindObjectOfType<sysControl>();
        shotType = GameObject.Find("PlasmaBombPool").GetComponent<GameObjectPool>();
        anim = gameObject.GetComponent<Animator>();
        hp = hpMax;

        // Indexed by target.x+1 then target.y+1, so each component must truncate to -1, 0 or 1;
        // target (1,-1) picks [2][0], a -135 degree turn about z.
        refarray = new Vector3[3][];
        refarray[0] = new Vector3[3];
        refarray[1] = new Vector3[3];
        refarray[2] = new Vector3[3];

        refarray[0][0] = new Vector3(0, 0, 135);
        refarray[0][1] = new Vector3(0, 0, 90);
        refarray[0][2] = new Vector3(0, 0, 45);
        refarray[1][0] = new Vector3(0, 0, 180);
        refarray[1][1] = new Vector3(0, 0, 0);
        refarray[1][2] = new Vector3(0, 0, 0);
        refarray[2][0] = new Vector3(0, 0, -135);
        refarray[2][1] = new Vector3(0, 0, -90);
        refarray[2][2] = new Vector3(0, 0, -45);
    }

    protected void shooting()
    {
        currentShot = shotType.fetch(false);
        currentShot.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        currentShot.transform.rotation = gameObject.transform.rotation;

        currentShot.GetComponent<Renderer>().enabled = true;

        WeaponShot sScript = currentShot.GetComponent<WeaponShot>();

        currentShot.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        currentShot.transform.rotation = Quaternion.Euler(refarray[(int)target.x + 1][(int)target.y + 1]);
        // This is set after the rotation so the 7-unit offset along the shot's up axis follows the
        // chosen direction.
        currentShot.transform.position = this.transform.position + currentShot.transform.up * 7.0f;

        // simpleBuilding.ishit ignores shots with shipID -1 or team 1, so these bombs never damage
        // such buildings.
        sScript.shipID = -1;
        sScript.direction = 1;
        sScript.team = 1;

        currentShot.SetActive(true);
    }

    void Update()
    {
        if (this.transform.position.y < 50.0f)
        {
            if (this.transform.position.y > -45.0f)
            {
                timeAcc += Time.deltaTime;

                // shootingState allows one shot per cycle; the reset one second after fireDelay
                // begins the next cycle.
                if (timeAcc >= fireDelay && hp > 0.0f && !shootingState)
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

            if (turret != null)
            {
                turret.SetActive(false);
            }


            system.score += pointValue;
            StartCoroutine(exploding());

            dead = true;
            gameObject.tag = "Untagged";
        }
    }

    protected void endShooting()
    { }
}
