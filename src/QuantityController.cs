/*
 * Dialog body for choosing a quantity from two inputs whose strings are joined into one number,
 * showing the stack's owned count and the price total for that quantity. Awake builds a
 * non-clickable item stub over the wrapper. Start wires the dialog's confirm event and both input
 * fields' change events. Render is called once a stack is assigned, to refresh the stub and both
 * texts. Every input change recomputes the total and raises OnQuantityChange. Confirming, by the
 * dialog or the Return key, raises onSubmit with the item and the parsed quantity.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class QuantityController : MonoBehaviour {

    public string quantityFormat = "Owned: {0}";

    public StackableItemInterface stack;

    public GameObject itemStubPrefab;

    public Transform itemWrapper;

    public GameObject leftNumberInput;

    public GameObject rightNumberInput;

    public Text quantityText;

    public Text totalText;

    public QuantityEvent onSubmit = new QuantityEvent();

    public QuantityEvent OnQuantityChange = new QuantityEvent();

    private GameObject itemStub;

    private ItemStubController itemStubController;

    private DialogController dialogController;

    private InputIncrementer leftInput;

    private InputIncrementer rightInput;

    public ItemDataInterface item { get { return stack == null ? null : stack.GetItemData(); } }

    private void Awake()
    {
        dialogController = GetComponent<DialogController>();
        if (null == itemWrapper)
        {
            // Falls back to the child at path "Body/Item" when no wrapper is assigned in the
            // inspector.
            itemWrapper = transform.Find("Body/Item");
        }
        itemStub = Instantiate(itemStubPrefab, itemWrapper, false);
        itemStubController = itemStub.GetComponent<ItemStubController>();
        RectTransform rect = itemStub.GetComponent<RectTransform>();
        // Full anchors with zero offsets stretch the stub to fill the wrapper exactly.
        rect.anchorMin = new Vector2(0, 0);
        rect.anchorMax = new Vector2(1, 1);
        rect.offsetMin = new Vector2(0, 0);
        rect.offsetMax = new Vector2(0, 0);

        // Disable buton
        itemStub.GetComponent<Button>().enabled = false;
    }

    // Use this for initialization
    void Start () {
        dialogController.onConfirm.AddListener(OnConfirm);
        leftNumberInput.GetComponentInChildren<InputField>().onValueChanged.AddListener(OnChange);
        rightNumberInput.GetComponentInChildren<InputField>().onValueChanged.AddListener(OnChange);
        // Texts are filled here too, so they show values before Render; with no stack both read 0.
        UpdateTotal();
        UpdateQuantity();
    }

    // Update is called once per frame
    void Update () {

        // Submit on return
        if (Input.GetKeyDown(KeyCode.Return))
        {
            // Return goes through the dialog's confirm event, so OnConfirm and any other confirm
            // listeners all run.
            dialogController.onConfirm.Invoke();
        }
    }

    public void Render()
    {
        // With no stack, or no item data on it, the stub and texts are left as they were.
        if (item == null)
        {
            Debug.LogWarning("Missing ItemDataInterface");
            return;
        }
        itemStubController.stack = stack;
        itemStubController.Render();
        UpdateTotal();
        UpdateQuantity();
    }

    // NOTE: gotta be careful here. If leftnumber is missing
    // we could run into failures
    public string GetLeftValue()
    {
        // Looked up on first use, so getters and setters work whichever is called first.
        if (null == leftInput)
        {
            leftInput = leftNumberInput.GetComponentInChildren<InputIncrementer>();
        }
        string s = leftInput.ValString();
        // An empty input counts as "0", so GetUserQuantity always has a string to parse.
        if (string.IsNullOrEmpty(s))
        {
            return "0";
        }
        return s;
    }

    public string GetRightValue()
    {
        if (null == rightInput)
        {
            rightInput = rightNumberInput.GetComponentInChildren<InputIncrementer>();
        }
        string s = rightInput.ValString();
        if (string.IsNullOrEmpty(s))
        {
            return "0";
        }
        return s;
    }

    public void SetLeftValue(int value)
    {
        if (null == leftInput)
        {
            leftInput = leftNumberInput.GetComponentInChildren<InputIncrementer>();
        }
        leftInput.SetValue(value);
    }

    public void SetRightValue(int value)
    {
        if (null == rightInput)
        {
            rightInput = rightNumberInput.GetComponentInChildren<InputIncrementer>();
        }
        rightInput.SetValue(value);
    }

    public void SetValue(int val)
    {
        // Clamped to 0–99 so the value always splits into exactly two digits.
        if (val > 99)
        {
            val = 99;
        }
        else if (val < 0)
        {
            val = 0;
        }
        // For example 7 becomes "07", giving left 0 and right 7; 42 gives 4 and 2.
        char[] chars = val.ToString("00").ToCharArray();
        if (chars.Length != 2)
        {
            return;
        }
        SetLeftValue((int) System.Char.GetNumericValue(chars[0]));
        SetRightValue((int) System.Char.GetNumericValue(chars[1]));
    }

    public int GetUserQuantity()
    {
        string left = GetLeftValue();
        string right = GetRightValue();
        // Joins the strings rather than adding them: left "3" and right "5" give 35, and an empty
        // left with right "5" gives "05", which is 5.
        return int.Parse(left + right);
    }

    public float CalculateTotal()
    {
        // For example, a price of 12.5 with quantity 4 gives 50; with no item the total is 0.
        return item == null ? 0 : item.GetPrice() * GetUserQuantity();
    }

    private void OnConfirm()
    {
        onSubmit.Invoke(item, GetUserQuantity());
    }

    private void OnChange(string val)
    {
        UpdateTotal();
        // The total text is refreshed before listeners hear the new quantity.
        OnQuantityChange.Invoke(item, GetUserQuantity());
    }

    private void UpdateTotal()
    {
        totalText.text = CalculateTotal().ToString("n0");
    }

    private void UpdateQuantity()
    {
        int available = 0;
        if (stack != null)
        {
            available = stack.GetQuantity();
        }
        // Shows the stack's available count, not the chosen quantity.
        quantityText.text = string.Format(quantityFormat, available.ToString());
    }

    /// <summary>
    /// Carries the item and the chosen quantity to listeners.
    /// </summary>
    public class QuantityEvent : UnityEvent<ItemDataInterface, int>{}
}
