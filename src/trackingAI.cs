/*
 * Enemy that descends with frame.impulse and, once its y is 40 or lower, fires and steers with
 * wing(±0.3) according to which side the player's x is on.
 */
using UnityEngine;

public class trackingAI : MonoBehaviour {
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
        float tempSpeed = 0.03f;
        // This impulse runs every frame on top of the branch below: 0.03 + 0.18 when active and
        // 0.03 + 0.03 above 40.
        frame.impulse(tempSpeed);

        if (transform.position.y <= 40f)
        {
            frame.shooting = true;
            frame.impulse(tempSpeed * 6);

            if (frame.level.playerShip.transform.position.x > transform.position.x)
            {
                frame.wing(tempSpeed * -10);
            }
            else
            {
                frame.wing(tempSpeed * 10);
            }
        }
        else
        {
            frame.impulse(tempSpeed);
        }
    }
}
