/*
 * Slides the object against its up direction each frame, at a speed that steps down as its world y
 * falls. It stops moving once y is at or below -956.
 */
using UnityEngine;

public class bgScroll : MonoBehaviour {

    public float xMomentum;
    public float yMomentum;
    public float speed = 10.0f;
    public float Drag = 0.1f;
    public float rDrag = 0.05f;
  
   
    void Start() {
        
    }

    void Update()
    {
        // Uses a fixed 5 units per second scaled by frame time, not the speed field; at 60 fps
        // that is about 0.083 per frame.
        float speed = 5f * Time.deltaTime;

        if (transform.position.y > -917)
        {
            xMomentum = transform.up.x * speed * -1f;
            yMomentum = transform.up.y * speed *-1f;

            transform.Translate(new Vector3(xMomentum, yMomentum, 0), Space.World);
        }

        else if(transform.position.y > -936)
        {
            // Each lower band multiplies that speed: 0.75 down to -936, 0.5 down to -946 and 0.25
            // down to -956.
            xMomentum = transform.up.x * speed * -0.75f;
            yMomentum = transform.up.y * speed * -0.75f;
            transform.Translate(new Vector3(xMomentum, yMomentum, 0), Space.World);
        }


        else if (transform.position.y > -946)
        {
            xMomentum = transform.up.x * speed * -0.5f;
            yMomentum = transform.up.y * speed * -0.5f;
            transform.Translate(new Vector3(xMomentum, yMomentum, 0), Space.World);
        }

        else if (transform.position.y > -956)
        {
            xMomentum = transform.up.x * speed * -0.25f;
            yMomentum = transform.up.y * speed * -0.25f;
            transform.Translate(new Vector3(xMomentum, yMomentum, 0), Space.World);
        }
    }
}
