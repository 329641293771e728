/*
 * Row fields for one collected block; levelComplete fills in its name, image and count.
 */
using UnityEngine;
using UnityEngine.UI;

public class itemUIRecord : MonoBehaviour {
    public Text BlockName;
    public Text blockCount;
    public Image BlockImage;

}
