/*
 * Enemy that moves with frame.impulse(0.2) until its y reaches 33, then switches to
 * frame.wing(0.2) and sets shooting, which this script never clears.
 */
using UnityEngine;

public class horizontalAI : MonoBehaviour {
    //player
    //parameters
    private shipFrame frame;
    private float maxVelocity = 0.1f;

	// Use this for initialization
	void Start () {
        frame = gameObject.GetComponent<shipFrame>();
        frame.shootDirection = -1;
	}
	
	// Update is called once per frame
	void Update () {
        float tempSpeed = 0.2f;

        if (transform.position.y <= 33f)
        {
            frame.wing(tempSpeed);
        }
        else
        {
            frame.impulse(tempSpeed);
        }

        if (transform.position.y <= 33f)
        {
            frame.GetComponent<shipFrame>().shooting = true;
        }
	}
}
