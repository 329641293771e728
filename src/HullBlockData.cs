/*
 * Inspector references for a hull block's icon, stat texts and icon objects; it has no logic of
 * its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class HullBlockData : MonoBehaviour {
    public Image icon;
    public Text Weight;
    public Text Maneuvering;
    public Text CPU;
    public Text power;
    public Text thrust;
    public Text capacitor;
    public Text BlockName;
    public GameObject[] blockIcons;
}
