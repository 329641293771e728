/*
 * Inspector references for a system block's stat text fields; it holds no logic.
 */
using UnityEngine;
using UnityEngine.UI;

public class SystemBlockData : MonoBehaviour {
    public Text Weight;
    public Text Maneuvering;
    public Text CPU;
    public Text power;
    public Text capacitor;
    public Text thrust;
    public Text type;

}
