/*
 * Inspector references for a ship's name field and stat texts on its summary panel; it has no
 * behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShipData : MonoBehaviour {
    public InputField shipName;
    public Text Weight;
    public Text Maneuvering;
    public Text CPU;
    public Text power;
    public Text CPU_max;
    public Text power_max;
    public Text capacitor;
    public Text thrust;
    public Text total;
}
