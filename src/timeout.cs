/*
 * Counts up to duration, then retires the object according to what it carries. A block shrinks and
 * then calls OnSDestroy, and a projectile calls OnSDestroy. A UIPanel-tagged object resets its
 * InEffect and hides, and anything else is just deactivated. Any reactivate objects are turned on
 * in each frame that reaches the duration.
 */
using UnityEngine;

public class timeout : MonoBehaviour {

    private float accumlator;
    public float duration;
    private Base_Block block;
    private WeaponShot projectile;
    private bool blockFlag, weaponFlag, removed;

    private bool fallingDone;
    private float fallAccum;

    public GameObject[] reactivate;
	// Use this for initialization
	void Start () {
        if ((block = GetComponent<Base_Block>()) != null)
        {
            blockFlag = true;
        }
        if ((projectile = GetComponent<WeaponShot>()) != null)
        {
            weaponFlag = true;
        }
	}
	
	// Update is called once per frame
	void Update () {
        accumlator += Time.deltaTime;

        if (accumlator >= duration)
        {
            if (blockFlag == false && weaponFlag == false && tag != "UIPanel") {
                accumlator = 0;
                gameObject.SetActive(false);
            } else {
            if (blockFlag == true)
            {
                if (removed == false)
                {
                    if (fallingDone == false)
                    {
                        // Grows by 0.362 per second, so shrinking lasts about 0.83 s. Each frame
                        // scales x and y down by the fraction reached so far.
                        fallAccum += (Time.deltaTime * 1.81f) * 0.2f;
                        transform.localScale = new Vector3(transform.localScale.x - transform.localScale.x * fallAccum, transform.localScale.y - transform.localScale.y*fallAccum, transform.localScale.z );
                     
                        if (fallAccum > 0.3f)
                        {
                            fallingDone = true;
                        }
                    }else
					{
						// Z is set to 1 before the block's destroy call, and removed stops this
						// from running twice.
						transform.position = new Vector3(transform.position.x, transform.position.y, 1);
						accumlator =0;
						
	
						block.OnSDestroy(false);
						removed=true;

                    }
                }
            }else if(weaponFlag == true)
            {
				if(projectile.shield)
				{
					Debug.Log(projectile.transform.parent.name);
					// A shield projectile switches off its parent's shipFrame shield before it
					// goes.
					projectile.transform.parent.GetComponent<shipFrame>().shieldActive=false;
				}
                accumlator = 0;
                projectile.OnSDestroy();
            }
			else if(tag == "UIPanel"){
				InEffect bg = GetComponent<InEffect>();
				accumlator = 0;
				if(bg != null)
				{
					bg.ResetEffect(false);
				}
				gameObject.SetActive(false);
			}
		else{
                gameObject.SetActive(false);


					}
			}
            if (this.reactivate != null && this.reactivate.Length > 0) {
                for (int i=0; i<this.reactivate.Length; ++i)
                {
                    this.reactivate[i].SetActive(true);
                }
            }
        }
	}

    public void reset()
    {
        // Restarts the countdown; it does not undo a block's shrink or its removed flag.
        accumlator = 0;
    }
}
