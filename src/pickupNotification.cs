/*
 * Inspector references to a pickup notice's text and icon; it holds no logic.
 */
using UnityEngine;
using UnityEngine.UI;

public class pickupNotification : MonoBehaviour {
    public Text textArea;
    public Image Icon;

}
