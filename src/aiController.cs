/*
 * Drives an enemy shipFrame from a list of timed steps. Start can load the timing, the steps, the
 * shoot steps and stat overrides from a JSON file. Once the ship's y falls to
 * moveActivationDistance or below, Update feeds each step's x to frame.wing and its y to
 * frame.impulse, moving on every stepDuration seconds. shootSteps pick the steps that fire, and
 * followSteps re-sign a step's values toward the player. A ship with no steps and no followPlayer
 * just fires and moves through scrollMotion.
 */
using UnityEngine;

public class aiController : MonoBehaviour {
    //player
    //parameters
    public string filePath;
    [Header("AI Configuration")]
    public float moveActivationDistance;
    public bool bindMovementY;
    public Vector3[] navSteps;
    public int[] shootSteps;
    public int[] followSteps;
    /// <summary>
    /// Step index resumed after the last step when loop is true; 3 steps with loopOffset 1 run 0,
    /// 1, 2, 1, 2 and so on.
    /// </summary>
    public int loopOffset;
    public bool followPlayer;
    public int endBlinkStep;

    public float stepDuration = 1.0f;
    public bool loop = true;
    protected float behaviorAccum = 0.0f;
    protected int behaviorStep = 0;
    protected float levelScrollSpeed = 0.03f;
    protected Vector2 virtualInput;

    protected Vector2 editorTargetPos;
    protected Vector2 editorBasePos;

    protected float xDirection = 0.0f;
    protected float yDirection = 0.0f;

    //attributes
    [Header("Stat Over-rides")]
    public float maxVelocity = 0.0f;
    public float energyRecharge = 0.0f;
    public float maxEnergy = 0.0f;
    public float rateOfFire = 0.0f;
    public float breaking = 0.0f;
    public float manouvering = 0.0f;
    public float thrust = 0.0f;
    public float weight = 0.0f;
    public float shieldHP = 0.0f;

    public bool activated;
    protected bool dashing;

	public GameObject indicator;

	protected shipFrame frame;
    // Use this for initialization
    void Start () {
        frame = gameObject.GetComponent<shipFrame>();
        frame.shootDirection = -1;

        // A null or empty path keeps every inspector value.
        if(filePath != null && filePath != string.Empty){
            FileInput r = new FileInput();
            r.getFile(OSController.AIContentPath()+"/"+filePath);
            var N = SimpleJSON.JSON.Parse(r.FileContents);

            moveActivationDistance = N["activationDistance"].AsFloat;
            stepDuration = N["stepDuration"].AsFloat;
            loop = N["loop"].AsInt == 1;
            loopOffset = N["loopOffset"].AsInt;

            if (N["navPoints"].Value != string.Empty)
            {
                // navPoints is a flat comma list read as x,y pairs in invariant culture, so
                // "1.5,0,-1,0.5" gives two steps; an odd count leaves the last number unused.
                string[] values = N["navPoints"].Value.Split(',');
                navSteps = new Vector3[values.Length/2];
                for (int i = 0; i < values.Length-1; i += 2)
                {
                    navSteps[i / 2] = new Vector3(float.Parse(values[i], System.Globalization.CultureInfo.InvariantCulture), float.Parse(values[i + 1], System.Globalization.CultureInfo.InvariantCulture), 0.0f);
                }

                 values = N["shootSteps"].Value.Split(',');
                shootSteps = new int[values.Length - 1];
                for (int i = 0; i < values.Length - 1; i++)
                {
                    shootSteps[i] = int.Parse(values[i]);
                }
            }
            else
            {
                // Without navPoints, shootSteps is not read either and both arrays are emptied, so
                // Update treats the ship as a plain scroller unless followPlayer is set.
                navSteps = new Vector3[0];
                shootSteps = new int[0];
            }
            // Each override is taken only when its key is present; the file keys capacitor and
            // maneuvering feed energyRecharge and manouvering.
            if (N["weight"] != null)
            {
                weight = N["weight"].AsFloat;
            }

            if (N["capacitor"] != null)
            {
                energyRecharge = N["capacitor"].AsFloat;
            }

            if (N["thrust"] != null)
            {
                thrust = N["thrust"].AsFloat;
            }

            if (N["shield"] != null)
            {
                shieldHP = N["shield"].AsFloat;
            }

            if (N["maneuvering"] != null)
            {
                manouvering = N["maneuvering"].AsFloat;
            }
        } 
    }

    // Update is called once per frame
    void Update () {
        if (transform.position.y <= moveActivationDistance)
        {
            behaviorAccum += Time.deltaTime;

            // && binds tighter than ||, so the ship fires when it has no steps and is not
            // following, or when the current step is listed in shootSteps.
            if(navSteps.Length == 0 && !followPlayer || System.Array.IndexOf(shootSteps, behaviorStep) != -1){
                frame.shooting = true;
            } else {
                frame.shooting = false;
            }

            if (navSteps.Length == 0 && !followPlayer)
            {
                scrollMotion();
            }
            else
            {
                // The step's magnitudes are kept, but the signs come from the player: x is
                // negative when the player is further right, y when higher. Step (0.5,-0.3) with
                // the player up and to the right gives (-0.5,-0.3); with no playerShip both stay
                // positive.
                if (followSteps != null && System.Array.IndexOf(followSteps, behaviorStep) != -1)
                {
                    float xx = 0;
                    float yy = 0;

                    if(frame.level.playerShip != null){
                        if(frame.level.playerShip.transform.position.x > gameObject.transform.position.x){
                            xx = System.Math.Abs(navSteps[behaviorStep].x)*-1;
                        } else {
                            xx = System.Math.Abs(navSteps[behaviorStep].x);
                        }
                    } else {
                        xx = System.Math.Abs(navSteps[behaviorStep].x);
                    }
                      

                    if(frame.level.playerShip != null){
                        if(frame.level.playerShip.transform.position.y > gameObject.transform.position.y){
                            yy = System.Math.Abs(navSteps[behaviorStep].y)*-1;
                        } else {
                            yy = System.Math.Abs(navSteps[behaviorStep].y);
                        }
                    } else {
                        yy = System.Math.Abs(navSteps[behaviorStep].y);
                    }  

                    virtualInput = new Vector2(xx,yy);
                }


                frame.wing(virtualInput.x);
                frame.impulse( virtualInput.y);

                // After the last step, looping jumps to loopOffset; without loop the step stays on
                // the last one with its input unchanged.
                if (behaviorAccum >= stepDuration)
                {
                    behaviorAccum = 0;

                    if (behaviorStep < navSteps.Length - 1)
                    {
                        behaviorStep++;
                        virtualInput = navSteps[behaviorStep];
                    }
                    else if (loop && behaviorStep < navSteps.Length)
                    {
                        behaviorStep = loopOffset;
                        virtualInput = navSteps[behaviorStep];
                    }
                }
            }
        }
        else
        {
            scrollMotion();
        }  

	}
    
    protected void scrollMotion()
    {
        // Re-checks the height because Update also calls this once active: active ships get a
        // constant 0.2 impulse, inactive ones get velocity (0, level.speed).
        if (transform.position.y <= moveActivationDistance)
        {
            frame.impulse(0.2f);

        }
        else
        {
            frame.physics.velocity = new Vector2(0, frame.level.speed);
        }
	}
    private void OnDrawGizmos()
    {
        Gizmos.color = Color.blue;
        // Chains one segment per step from the ship, offset by -16*stepDuration times the step's x
        // and y; step (1,0.5) with stepDuration 1 draws 16 units left and 8 down. Blue marks shoot
        // steps, green the rest; with no steps a 60-unit line goes straight down.
        if (navSteps != null && navSteps.Length > 0 && behaviorStep <= navSteps.Length - 1)
        {
            editorBasePos = transform.position;
            editorTargetPos = editorBasePos;

            for (int i = 0; i < navSteps.Length; i++)
            {
                if(System.Array.IndexOf(shootSteps, i) != -1){
                    Gizmos.color = Color.blue;
                } else {
                    Gizmos.color = Color.green;
                }
                Vector3 segmentStart = (Vector3)editorTargetPos;
                Vector3 segmentEnd = new Vector3(segmentStart.x + (navSteps[i].x * stepDuration * (-1 * 16)),segmentStart.y + (-1 * stepDuration * navSteps[i].y * 16),transform.position.z);
                editorTargetPos = segmentEnd;
                Gizmos.DrawLine(segmentStart, segmentEnd);
            }
        }
        else
		{
			Gizmos.DrawLine(transform.position, new Vector3(transform.position.x, transform.position.y - 60, transform.position.z));
        }
    }
}
