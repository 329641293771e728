using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class title : MonoBehaviour
{
    //UI ELEMENTS
    private Text scoreTextArea;

    public bool allowAccess;
 
    // Use this for initialization
    void Start()
    {
        scoreTextArea = GameObject.Find("scorebox").GetComponent<Text>();
        scoreTextArea.text = "" + PlayerPrefs.GetInt("cachedScore");
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetButton("A") || Input.GetButton("B") || Input.GetButton("C")|| Input.GetButton("S"))
        {
            if(allowAccess)SceneManager.LoadScene(1);
        }
    }
}
