/*
 * Sends beta telemetry to URL as HTTP POST forms. runQuery wraps a JSON payload and a type, plus
 * an optional PNG, and starts sendData, which adds build, user name and frame fields and logs the
 * server's reply or error. Blueprint files and tester comments are sent on request, and Update
 * takes one screenshot after a randomized delay and uploads it through the same path.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class tracking : MonoBehaviour
{

    /// <summary>
    /// Fetched once in Start and sent as the Username field of every form.
    /// </summary>
    private string steamName;
    public string URL = "http://telemetry.example/endpoint.php";
    public float screenshotFrequency = 50f;
    private float screenshotVariability = 50f;
    public float screenshotTimer;
    public string screenShotTmpFile = "screentmp.png";
    public bool screenTaken;
    private byte[] fileData;
    // Use this for initialization
    public void Start()
    {
        if (steamName == null)
        {
            steamName = SteamController.GetSteamName();
        }
        // Jitters the delay by up to half the variability either way: with 50 and 50 it lands
        // between 25 and 75 seconds.
        screenshotFrequency += UnityEngine.Random.Range(0, screenshotVariability) - screenshotVariability / 2;

    }

    public void runQuery(string jsonPayload, string type, byte[] file = null)
    {
        string[] payload;
        if (file != null)
        {
            // The third element only flags that fileData holds an attachment; the bytes go through
            // the field because the coroutine receives a single argument.
            payload = new string[3] { jsonPayload, type, " " };
            fileData = file;
        }
        else
        {
            payload = new string[2] { jsonPayload, type };
        }


        // Starting by name passes the array as that single argument; StartCoroutine runs sendData
        // up to its first yield right away, so the form reads fileData before another call can
        // replace it.
        StartCoroutine("sendData", payload);
    }

    IEnumerator sendData(string[] jsonPayload)
    {
        Debug.Log("sending");

        WWWForm formData = new WWWForm();
        formData.AddField("build", "Beta 1.0");
        formData.AddField("Username", steamName);
        formData.AddField("frame", Time.frameCount.ToString());
        formData.AddField("type", jsonPayload[1]);
        formData.AddField("data", WWW.EscapeURL(jsonPayload[0]));
        if (jsonPayload.Length > 2 && jsonPayload[2] != null)
        {
            formData.AddBinaryData("fileUpload", fileData, "screenShot.png", "image/png");
        }
        var w = new WWW(URL, formData);
        // Yielding the WWW suspends the coroutine until the request finishes or fails.
        yield return w;
        if (!string.IsNullOrEmpty(w.error))
        {
            UnityEngine.Debug.Log(w.error);
        }
        else
        {
            UnityEngine.Debug.Log(w.text);
        }
        yield return null;
    }

    public void getSystemData()
    {
        string payload = "{" +
    "\"System_model\":\"" + SystemInfo.deviceModel + "\", " +
    "\"System_type\":\"" + SystemInfo.deviceType + "\", " +
    "\"Graphics_type\":\"" + SystemInfo.graphicsDeviceType + "\", " +
    "\"Graphics_vendor\":\"" + SystemInfo.graphicsDeviceVendor + "\", " +
    "\"Graphics_version\":\"" + SystemInfo.graphicsDeviceVersion + "\", " +
    "\"Graphics_memory\":\"" + SystemInfo.graphicsMemorySize + "\", " +

    "\"CPU_type\":\"" + SystemInfo.processorType + "\", " +
    "\"CPU_mhz\":\"" + SystemInfo.processorFrequency + "\", " +
    "\"CPU_count\":\"" + SystemInfo.processorCount + "\", " +

    "\"Memory_size\":\"" + SystemInfo.systemMemorySize + "\", " +

    "\"OS\":\"'" + SystemInfo.operatingSystem + "\"s " +

    "}";
    }

    public void getShipSelect(string shipFile)
    {
        FileInput input = new FileInput();
        // Reads the blueprint from the ship save folder and sends its raw contents as type
        // "Blueprint".
        input.getFile(OSController.ShipSavePath() + shipFile);
        string payload = input.FileContents;
        runQuery(payload, "Blueprint", null);

    }

    public void getDeath(int deathCount, int remaining, int levelNumber, Vector2 position)
    {
        string payload = "{" +
   "\"Death_number\":" + deathCount + ", " +
   "\"Lives_remaining\":" + remaining + ", " +
   "\"Position_x\":" + position.x + ", " +
   "\"Position_y\":" + position.y + ", " +
   "\"Level_number\":" + levelNumber +
   "}";
    }

    public void getLevelComplete(bool gameOver, int levelNumber, int score, string rank)
    {
        string payload = "{" +
   "\"Victory_state\":\"" + !gameOver + "\", " +
"\"Level_number\":" + levelNumber + ", " +
   "\"Level_Score\":" + score + ", " +
   "\"Level_rank\":\"" + rank + "\" " +
   "}";
    }

    public void getTicketForm(string comment)
    {
        string payload = "{" +
   "\"Tester_comment\":\"" + comment + "\"}";
        runQuery(payload, "System_report");
    }
    public void Update()
    {
        // screenTaken latches after the first capture and this class never clears it, so at most
        // one screenshot is sent.
        if (!screenTaken)
        {
            screenshotTimer += Time.deltaTime;
            if (screenshotTimer >= screenshotFrequency)
            {
                screenTaken = true;
                StartCoroutine("collectScreenshot");
            }
        }
    }

    IEnumerator collectScreenshot()
    {
        // We should only read the screen buffer after rendering is complete
        yield return new WaitForEndOfFrame();

        // Create a texture the size of the screen, RGB24 format
        int width = Screen.width;
        int height = Screen.height;
        // RGB24 drops alpha; the false argument skips mipmaps for this one-off readback.
        var tex = new Texture2D(width, height, TextureFormat.RGB24, false);

        // Read screen contents into the texture
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex.Apply();
        // Yields between steps spread the readback and PNG encoding over separate frames.
        yield return null;

        // Encode texture into PNG
        byte[] bytes = tex.EncodeToPNG();
        // The texture is destroyed right after encoding since only the PNG bytes are needed.
        Object.Destroy(tex);
        yield return null;

        string payload = "{" + "\"File_type\":\"png\" }";
        Debug.Log(payload);
        runQuery(payload, "System_screen", bytes);
        yield return null;
    }
}
