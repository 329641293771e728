using UnityEngine;

public class swoopAI : MonoBehaviour {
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
        float tempSpeed = 0.09f;
        frame.impulse(tempSpeed);

        if (transform.position.y <= 45f)
        {
            frame.wing(tempSpeed);
        }

        if (transform.position.y <= 43f)
        {
            frame.GetComponent<shipFrame>().shooting = true;
        }
	}
}
