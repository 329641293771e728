using UnityEngine;

public class nullAI : MonoBehaviour {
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
        frame.impulse(tempSpeed * Time.deltaTime);
	}
}
