/*
 * Defines the key/text option types and a chooser whose two buttons step a SettingChooserGrid
 * forward and back, letting callers subscribe to the grid's selection changes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class Option<T>
{
    public T key;
    public string text;
    public Option(T key, string text)
    {
        this.key = key;
        this.text = text;
    }
}

[System.Serializable]
public class BaseOption : Option<int>
{
    public BaseOption(int k, string v) : base(k, v) {}
}

public class OnChangeEvent: UnityEvent<BaseOption> {}

public class SettingChooser : MonoBehaviour {

    public Button incrementButton;

    public Button decrementButton;

    public SettingChooserGrid grid;

    private void Awake()
    {
        // Bound in Awake, so grid must already be assigned in the inspector.
        incrementButton.onClick.AddListener(grid.Next);
        decrementButton.onClick.AddListener(grid.Prev);
    }

    /// <summary>
    /// Listeners fire only once the grid has finished its first render.
    /// </summary>
    public void OnChange(UnityAction<BaseOption> listener)
    {
        grid.onChange.AddListener(listener);
    }

}
