using UnityEngine;

public class BlockPool : MonoBehaviour
{

    public GameObject[] blockLib;

    public GameObject[][] pool;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
