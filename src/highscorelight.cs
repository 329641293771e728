/*
 * On any frame while Fire1 is held, Update loads the scene at build index 0. The text box and
 * score string are inspector fields.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class highscorelight : MonoBehaviour {
    public Text highscoreBox;
    public string previouseScore;

    // Use this for initialization
    void Start () {
    }
    
    // Update is called once per frame
    void Update() {
        if (Input.GetButton("Fire1")) {
            SceneManager.LoadScene(0);
        }
    }
}
