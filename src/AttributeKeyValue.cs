/*
 * Holds one label/value string pair and copies it into two child Text components only when Render
 * runs, so SetKey and SetValue alone change nothing on screen. Text references left empty in the
 * inspector are found by child name in Awake.
 */
using UnityEngine;
using SimpleJSON;
using UnityEngine.UI;

public class AttributeKeyValue : MonoBehaviour {

    public Text keyComponent;
    public Text valueComponent;

    private string key = string.Empty;
    private string val = string.Empty;
	void Awake () {
		if(null == keyComponent) {
            keyComponent = UnityLookup.FindChildRecursive<Text>(this.transform, "Key", true);
        }
        if(null == valueComponent) {
            valueComponent = UnityLookup.FindChildRecursive<Text>(this.transform, "Value", true);
        }
	}

	// Use this for initialization
	void Start () {
		
	}

	public void SetKey (string key) {
		this.key = key;
	}
	public void SetValue (string value) {
		this.val = value;
	}
    public void Render () {
        // Returns early, so a missing key Text also stops the value from being written.
        if(null == keyComponent) {
            Debug.LogError("Cannot set key, missing Text component");
            return;
        }
        keyComponent.text = this.key;
        if(null == valueComponent) {
            Debug.LogError("Cannot set value, missing Text component");
            return;
        }
        valueComponent.text = this.val;
        return;
    }
}
