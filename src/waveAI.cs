/*
 * Enemy that descends with frame.impulse(0.03) and, once its y is 45 or lower, fires, zeroes
 * yMomentum and steers with frame.wing(leftRight).
 */
using UnityEngine;

public class waveAI : MonoBehaviour {
    //player
    //parameters
    private shipFrame frame;
    private float maxVelocity = 0.1f;

    private float leftRight = 0;
    private bool lrToggle = false;
    private float startposX;

	// Use this for initialization
	void Start () {
        frame = gameObject.GetComponent<shipFrame>();
        frame.shootDirection = -1;
        startposX = transform.position.x;
	}
	
	// Update is called once per frame
	void Update () {
        float tempSpeed = 0.03f;

        if (transform.position.y <= 45f)
        {
            frame.shooting = true;

            if (frame.yMomentum != 0)
            {
                frame.yMomentum -= frame.yMomentum;
            }

            frame.wing(leftRight);

            // leftRight rises by 1 per frame while lrToggle is set and falls by 1 while it is
            // clear; the toggle flips by comparing x with startposX ± 2, where startposX is the x
            // recorded in Start.
            if (lrToggle)
            {
                leftRight += 1;
                if (transform.position.x <= 2 + startposX)
                {
                    lrToggle = false;
                }
            }
            else
            {
                leftRight -= 1;
                if (transform.position.x >= -2 + startposX)
                {
                    lrToggle = true;
                }
            }
            frame.impulse(tempSpeed);
        }
        else
        {
            frame.impulse(tempSpeed);
        }
	}
}
