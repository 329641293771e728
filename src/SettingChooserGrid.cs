/*
 * Builds one text label per option as children of this object, tracks the selected index, and
 * slides the strip horizontally to bring the selected label into place. Render destroys and
 * recreates the labels. When the object is active, it waits one frame so layout can size them. It
 * then widens the strip, highlights the current label and positions it. Selection changes raise
 * onChange only after that first render has finished. Next and Prev move by one, clamped at the
 * ends, swap highlight colours and animate the slide. When inactive, resizing and positioning
 * happen at once instead of through coroutines.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class SettingChooserGrid: MonoBehaviour
{
    public OnChangeEvent onChange;

    public List<BaseOption> options;

    public Font defaultFont;

    public Color defaultColor;

    public Color defaultCurrentColor;

    /// <summary>
    /// True only in the editor outside play mode, where children are destroyed immediately.
    /// </summary>
    private bool isEditor;

    /// <summary>
    /// Blocks a second Render while a delayed one is pending; OnDisable clears it so an interrupted
    /// render cannot block later ones.
    /// </summary>
    private bool isRendering;

    /// <summary>
    /// Until set, SetCurrent changes the index without raising onChange.
    /// </summary>
    private bool hasRendered;

    private List<GameObject> children;

    private HorizontalLayoutGroup horizontalGroup;

    private RectTransform gridRect;

    /// <summary>
    /// Design-time width, used as the strip's minimum width in Resize.
    /// </summary>
    private float oriWidth;

    private IEnumerator slideCoroutine;

    private int index = 0;

    private GameObject current
    {
        get {
            if (null == children[index])
                return null;
            return children[index];
        }
    }

    private void Awake()
    {
        children = new List<GameObject>();
        horizontalGroup = GetComponent<HorizontalLayoutGroup>();
        isEditor = Application.isEditor && !Application.isPlaying;
        gridRect = GetComponent<RectTransform>();
        // Captured before Resize overwrites sizeDelta.
        oriWidth = GetComponent<RectTransform>().sizeDelta.x;

        if (null == onChange)
        {
            onChange = new OnChangeEvent();
        }
    }

    private void OnDisable()
    {
        isRendering = false;
    }

    private void Start()
    {
        // Renders on its own only when options were set up in the inspector; options added later
        // need an explicit Render.
        if (options.Count > 0)
        {
            Debug.Log("[SETTING CHOOSER] Start and rendering");
            this.Render();
        }
    }

    public void AddOption(int k, string v)
    {
        AddOption(new BaseOption(k, v));
    }

    public void AddOption(BaseOption opt)
    {
        options.Add(opt);
    }

    public void ClearOptions()
    {
        options.Clear();
        // Existing labels stay until the next Render rebuilds them.
        index = 0;
    }

    public BaseOption Val()
    {
        GameObject go = children[index];
        if (null == go)
        {
            return null;
        }
        var component = go.GetComponentInChildren<SettingOption>();
        // Returns the option object stored on the label, the same instance passed to AddOption.
        return component.data;
    }

    public void Next()
    {
        // At the last label, to equals index, so SetCurrent raises no onChange, but the highlight
        // and slide are applied again.
        int to = Mathf.Min(index + 1, children.Count - 1);
        GameObject target = children[to];
        if (null == target)
        {
            Debug.LogError("Options gameobject is missing for index "+ to);
            return;
        }
        if (null != current)
        {
            ClearCurrent();
        }
        SetCurrent(to);
        UpdateCurrent();
        CenterCurrent();
    }

    public void Prev()
    {
        int to = Mathf.Max(index - 1, 0);

        GameObject target = children[to];
        if (null == target)
        {
            Debug.LogError("Options gameobject is missing for index "+ to);
            return;
        }
        if (null != current)
        {
            ClearCurrent();
        }
        SetCurrent(to);
        UpdateCurrent();
        CenterCurrent();
    }

    /// <summary>
    /// Changes only the index; callers must follow with UpdateCurrent and CenterCurrent, as Next
    /// and Prev do, to move the highlight and the strip.
    /// </summary>
    public void SetCurrent(int index)
    {
        if (index == this.index)
        {
            return;
        }
        this.index = index;

        if (hasRendered)
        {
            onChange.Invoke(Val());
        }
    }

    public void SetCurrent(GameObject optionGO)
    {
        SettingOption opt = optionGO.GetComponent<SettingOption>();
        if (null == opt)
        {
            return;
        }
        // Matches the label GameObject by reference.
        int to = children.FindIndex(
            (GameObject go) => { return go == optionGO;}
        );
        if (-1 == to)
        {
            Debug.LogError("Option is not found or invalid");
            return;
        }
        SetCurrent(to);
    }

    public void SetCurrent(BaseOption option)
    {
        int to = children.FindIndex(
           (GameObject go) => {
               SettingOption opt = go.GetComponent<SettingOption>();
               // Compared by reference, so a new BaseOption with the same key and text does not
               // match.
               return opt.data == option;
           }
        );
        if (-1 == to)
        {
            Debug.LogError("Option is not found or invalid");
            return;
        }
        SetCurrent(to);
    }

    public void UpdateCurrent()
    {
        GameObject current = this.current;
        UpdateCurrent(current);
    }

    public void UpdateCurrent(GameObject current)
    {
        Text txt = current.GetComponent<Text>();
        txt.color = defaultCurrentColor;
    }

    public void ClearCurrent()
    {
        GameObject current = this.current;
        Text txt = current.GetComponent<Text>();
        txt.color = defaultColor;
    }

    public void CenterCurrent()
    {
        GameObject current = this.current;
        RectTransform itemRect = current.GetComponent<RectTransform>();
        RectTransform parentRect = transform.parent.gameObject.GetComponent<RectTransform>();

        float mid = parentRect.rect.width / 2 - itemRect.rect.width / 2;
        // Sums label widths plus spacing through the current index, then backs off half the
        // current width. With widths 40 and 60, spacing 10 and index 1: 50 + 70 = 120, minus 30,
        // so x becomes -90.
        float slideTo = (CalculateIndexWidth() - itemRect.rect.width / 2) * -1;

        if (null != slideCoroutine)
        {
            StopCoroutine(slideCoroutine);
        }
        // Coroutines cannot start on an inactive GameObject, so the position is set at once.
        if (false == gameObject.activeInHierarchy)
        {
            var pos = transform.localPosition;
            pos.x = slideTo;
            transform.localPosition = pos;
            return;
        }
        slideCoroutine = SlideTo(slideTo);
        StartCoroutine(slideCoroutine);
    }

    private IEnumerator SlideTo(float endX)
    {
        // t rises by deltaTime / 0.12 each frame, so the slide takes about 0.12 s; clamping stops
        // Lerp overshooting on the last frame.
        float duration = .12f;
        float t = 0;
        var pos = transform.localPosition;
        float startX = pos.x;
        while (t < 1)
        {
            t += Time.deltaTime / duration;
            float val = Mathf.Clamp(t, 0, 1);
            pos.x = Mathf.Lerp(startX, endX, val);
            transform.localPosition = pos;
            yield return 0;
        }
        yield return true;
    }

    public void Render()
    {
        if (options.Count == 0)
        {
            Debug.LogWarning("[SETTING CHOOSER] Cannot render. options is empty");
            return;
        }
        if (isRendering)
        {
            return;
        }
        isRendering = true;
        ClearChildren();
        for (int i = 0; i < options.Count; i++)
        {
            GameObject opt = this.CreateOption(options[i]);
            children.Add(opt);
        }
        // Inactive objects cannot run the delayed path, so everything is done synchronously here.
        if (false == gameObject.activeInHierarchy)
        {
            Resize();
            UpdateCurrent();
            CenterCurrent();
            isRendering = false;
            hasRendered = true;
            return;
        }
        // Waits one frame so each label's ContentSizeFitter has set its width before Resize sums
        // the widths.
        StartCoroutine(
            ResizeDelay(
            () => {
                UpdateCurrent();
                CenterCurrent();
                isRendering = false;
                hasRendered = true;
            }
        ));
    }

    public void ClearChildren()
    {
        children.Clear();
        if (isEditor)
        {
            // In edit mode deferred destruction does not run, so children are removed at once.
            UnityUtil.DestroyChildrenImmediate(gameObject);
        }
        else
        {
            UnityUtil.DestroyChildren(gameObject);
        }
    }

    // Resize the grid to center the first element first
    public IEnumerator ResizeDelay(System.Action done)
    {
        yield return null;
        Resize();
        done();
    }

    public void Resize()
    {
        float totalWidth = 0;
        float spacing = horizontalGroup.spacing;
        for (int i = 0; i < children.Count; i++)
        {
            GameObject child = children[i];
            RectTransform childRect = child.GetComponent<RectTransform>();
            totalWidth += childRect.sizeDelta.x;
        }
        gridRect.anchorMin = Vector2.zero;
        gridRect.anchorMax = new Vector2(0, 1);
        // Left-anchored and stretched vertically. With widths 40 and 60 and spacing 10, the strip
        // is 120 wide, or oriWidth if that is larger.
        gridRect.sizeDelta = new Vector2(Mathf.Max(totalWidth + (spacing * children.Count), oriWidth), 0);
    }

    private float CalculateIndexWidth()
    {
        float totalWidth = 0;
        float spacing = horizontalGroup.spacing;
        // Inclusive of index, so the current label's own width and spacing are counted.
        for (int i = 0; i <= index; i++)
        {
            GameObject child = children[i];
            RectTransform childRect = child.GetComponent<RectTransform>();
            totalWidth += (childRect.sizeDelta.x + spacing);
        }
        return totalWidth;
    }

    private GameObject CreateOption(BaseOption data)
    {
        GameObject option = new GameObject("Option [" + data.key + "]");

        SettingOption optionComponent = option.AddComponent<SettingOption>();
        optionComponent.data = data;

        Text txt = option.AddComponent<Text>();
        txt.text = data.text;
        txt.font = defaultFont;
        txt.color = defaultColor;

        // Preferred-size fitting makes each label as wide as its text, which Resize and
        // CenterCurrent rely on.
        ContentSizeFitter fitter = option.AddComponent<ContentSizeFitter>();
        fitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
        fitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;

        // Passing false keeps local layout values instead of preserving world position.
        option.transform.SetParent(transform, false);
        option.layer = gameObject.layer;
        return option;
    }
}
