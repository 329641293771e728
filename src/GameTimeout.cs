/*
 * Counts scaled time up to timeLimit and shows the remaining whole seconds in an optional Text.
 * When the limit is reached, it either quits the application or loads the scene with build index
 * sceneNumber, repeating that action every later frame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class gameTimeout : MonoBehaviour
{
    public enum behavior
    {
        QUIT,
        SCENE_CHANGE,
    }

    /// <summary>
    /// Limit in seconds of scaled game time.
    /// </summary>
    public float timeLimit = 30;
    private float accum;

    private bool triggerState;

    public behavior action;

    public int sceneNumber;


    // Use this for initialization
    private void Start()
    {
        // Resets the time scale so Time.deltaTime advances even if an earlier scene paused time.
        Time.timeScale = 1;
    }

    // Update is called once per frame
    private void Update()
    {
        if (!triggerState)
        {
            accum += Time.deltaTime;
            if (accum >= timeLimit)
            {
                // The action runs on the next Update, not in this frame.
                triggerState = true;
            }
            else if (textClass != null)
            {
                // The cast truncates: a limit of 30 with 12.7 seconds elapsed shows 17.
                textClass.text = "" + (int)(timeLimit - accum);
            }
        }
        else if (action == behavior.QUIT)
        {
            Application.Quit();
        }
        else
        {
            SceneManager.LoadScene(sceneNumber);
        }
    }

    public UnityEngine.UI.Text textClass;
}
