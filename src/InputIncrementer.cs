/*
 * Wraps an integer InputField on the same object. Every text change goes through Sync, which
 * stores the parsed number. Increment, Decrement, SetValue and Reset write new text and reach the
 * stored value only through that listener.
 */
using UnityEngine;
using UnityEngine.UI;

public class InputIncrementer : MonoBehaviour {
    private InputField input;
    public int min = 0;
    public int max = 9;
    public int step = 1;
    private int val;
    private int starting_value;

    void Awake () {
        input = this.GetComponent<InputField>();
        input.contentType = InputField.ContentType.IntegerNumber;
        input.onValueChanged.AddListener(Sync);
        // Runs once by hand so the stored value matches text already in the field before any edit.
        Sync(input.text);

        starting_value = val;
        // Largest number the character limit allows: a limit of 2 gives 10^2 - 1 = 99. A limit of
        // 0 means unlimited, so the cap is skipped.
        int max_val = (int) System.Math.Ceiling( System.Math.Pow(10, input.characterLimit)) - 1;
        if (input.characterLimit > 0 && max > max_val) max = max_val;
    }

    void Start () {

    }

    public int Val () {
        return val;
    }

    public string ValString () {
        return input.text;
    }

    public void SetValue (int n) {
        int x = Mathf.Clamp(n, min, max);
        if(null == input) {
            return;
        }
        input.text = x.ToString();
    }

    public void Reset () {
        input.text = starting_value.ToString();
    }
    

    public void Increment () {
        int n = val + 1;
        // Wraps around, so with range 0..9 the value 9 steps to 0; Decrement wraps 0 to 9 the same
        // way.
        if (n > max) {
            n = min;
        }
        input.text = n.ToString();
    }
    public void Decrement () {
        int n = val - 1;
        if (n < min) {
            n = max;
        }
        input.text = n.ToString();
    }

    private void Sync(string val) {
        int n = 0;
        if (string.IsNullOrEmpty(val)) {
            this.val = 0;
            return;
        }
        if(!int.TryParse(val, out n)) {
            Debug.LogError("Could not convert to integer");
            this.val = 0;
            return;
        }
        this.val = n;
    }
}
