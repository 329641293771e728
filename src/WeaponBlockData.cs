/*
 * Inspector references to a weapon block's stat text fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponBlockData : MonoBehaviour {
    public Text Weight;
    public Text CPU;
    public Text power;
    public Text energy;
    public Text type;
}
