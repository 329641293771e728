/*
 * Adds shake and an instant reposition to the object it sits on. Each frame it strips the previous
 * shake offset to recover the base position. It then either writes a new random offset around that
 * base or restores the base position. Nothing updates unless Time.timeScale is above 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class cameraEffects : MonoBehaviour {
    //this is stuff to make the camera shake, take damage, etc
    private Vector3 iniPos, realPos;

    private bool swinging;
    private Vector3 swingStart, swingTarget;

	private Vector3 ShakeOffset;
	private float ShakeDuration;
	private float ShakeAccum;
	private float ShakeForce;
	private bool Shake;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        
		if (Time.timeScale > 0) {
			// Subtracting the last offset keeps successive shakes from accumulating into drift.
			realPos = transform.position - ShakeOffset;
            if (swinging)
            {
                realPos = Vector3.Lerp(realPos, swingTarget, 1);
                if(Vector3.Distance(realPos, swingTarget) < 0.1)
                {
                    swinging = false;
                }
            }
			if(Shake)
			{
				ShakeCamera();
				ShakeAccum+=Time.deltaTime;
				if(ShakeDuration <= ShakeAccum)
				{
					ShakeDuration=0;
					ShakeAccum=0;
					ShakeForce=0;
					Shake=false;
					ShakeOffset = new Vector3 (0, 0, 0);
					
				}
			}
			else
			{
				transform.position = realPos;
			}
		}
	}
	
	public void ShakeActivate(float _ShakeDuration, float _ShakeForce)
	{ 
		// A new shake only replaces the current one if it outlasts the time left. With 2 s set and
		// 1.5 s elapsed, a 1 s shake restarts the timer.
		if (_ShakeDuration > ShakeDuration - ShakeAccum) {
			Shake=true;
			ShakeDuration=_ShakeDuration;
			ShakeAccum=0;
		}
		if(_ShakeForce > ShakeForce)
		{
			ShakeForce = _ShakeForce;
		}
	}
	
	private void ShakeCamera()
	{
		ShakeOffset = new Vector3(Random.Range(-ShakeForce,ShakeForce),Random.Range(-ShakeForce,ShakeForce),0);
		transform.position = realPos + ShakeOffset;
    }
    public void swingTo(Vector3 target)
    {
        swinging = true;
        swingTarget = target;
        swingStart = transform.position;
    }
}
