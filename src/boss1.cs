/*
 * Boss that moves with frame.impulse until its y reaches 25, then fires each frame, zeroes
 * frame.yMomentum and steers with frame.wing(leftRight).
 */
using UnityEngine;

public class boss1 : MonoBehaviour {
    //player
    //parameters
    private shipFrame frame;
    private float maxVelocity = 0.1f;

    private float leftRight = 0;
    private bool lrToggle = false;

	// Use this for initialization
	void Start () {
        frame = gameObject.GetComponent<shipFrame>();
        frame.shootDirection = -1;
	}
	
	// Update is called once per frame
	void Update () {
        float tempSpeed = 0.03f;

        if (transform.position.y <= 25f)
        {
            frame.shooting = true;

            if(frame.yMomentum != 0){
                frame.yMomentum -= frame.yMomentum;
            }

            frame.wing(leftRight);

            // leftRight rises by 1 per frame while lrToggle is set and falls by 1 while it is
            // clear; comparing x with 39 and -39 flips the toggle.
            if (lrToggle)
            {
                leftRight += 1;
                if (transform.position.x <= 39f)
                {
                    lrToggle = false;
                }
            }
            else
            {
                leftRight -= 1;
                if (transform.position.x >= -39f)
                {
                    lrToggle = true;
                }
            }
        }
        else
        {
            frame.impulse(tempSpeed);
        }
	}
}
