/*
 * Holds the option on its label so the grid can map a label back to its option.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingOption: MonoBehaviour{
    public BaseOption data;
}
