using UnityEngine;

public class culling : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        
	}

    public void OnTriggerEnter2D(Collider2D col)
    {
        Destroy(col.gameObject);
    }
}
