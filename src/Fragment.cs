/*
 * Debris that removes itself on contact and leaves an explosion prefab behind when destroyed,
 * except while the application is quitting; any "weapon"-tagged object that touches it is
 * destroyed too.
 */
using UnityEngine;

public class Fragment : MonoBehaviour
{
	public GameObject explosion;
	float timeAccum;
	bool stopSpawn = false;
    public float damageDelay = 0.1f;
    bool damageCheck = true;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void OnCollisionEnter2D(Collision2D col){
        if(damageCheck){
            if(col.gameObject.tag == "damage" || col.gameObject.tag == "weapon" || col.gameObject.tag == "explode"){
                if(col.gameObject.tag == "weapon"){
                    Destroy(col.gameObject);
                }
                Destroy(transform.gameObject);
            }
            // Together with the next test this destroys the fragment on every collision, whatever
            // the other object's tag.
            if(col.gameObject.tag == "solid_damage"){
                Destroy(transform.gameObject);
            }
            if(col.gameObject.tag != "solid_damage"){
                Destroy(transform.gameObject);
            }
        }
    }

    public void OnTriggerEnter2D(Collider2D col){
        if(damageCheck){
            if(col.gameObject.tag == "damage" || col.gameObject.tag == "weapon"){
                if(col.gameObject.tag == "weapon"){
                    Destroy(col.gameObject);
                }
                Destroy(transform.gameObject);
            }
            // On triggers only a mismatch counts here: exactly one of the two objects is tagged
            // "solid_damage".
            if(col.gameObject.tag == "solid_damage" && gameObject.tag != "solid_damage"){
                Destroy(transform.gameObject);
            }
            if(col.gameObject.tag != "solid_damage" && gameObject.tag == "solid_damage"){
                Destroy(transform.gameObject);
            }
        }
    }

    public void OnApplicationQuit(){
        stopSpawn = true;
    }

    public void OnDestroy(){
    	// OnApplicationQuit runs before objects are torn down at exit, so the flag keeps shutdown
    	// from spawning explosions.
    	if(!stopSpawn){
        Instantiate(explosion, transform.position, transform.rotation);
		}
    }
}
