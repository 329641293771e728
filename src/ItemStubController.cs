/*
 * Draws one item stack into a stub's title, icon, cost and quantity children and forwards the
 * pointer events Unity sends it to the grid that owns it. Missing child references are looked up
 * by name in Awake; the grid then sets stack, calls EnableMouseEvents or DisableMouseEvents, and
 * calls Render.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Single item stub. provide mouse control events.
/// </summary>
public class ItemStubController : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerUpHandler, IPointerDownHandler, IPointerClickHandler
{

    public StackableItemInterface stack;

    public ItemDataInterface item
    {
        get
        {
            return stack.GetItemData();
        }
    }

    public GameObject titleGameobject;
    public GameObject iconGameobject;
    public GameObject costGameobject;
    public GameObject quantityGameobject;

    /// <summary>
    /// Stays null until EnableMouseEvents or DisableMouseEvents runs; every pointer handler does
    /// nothing while it is null.
    /// </summary>
    ItemGridController parentGrid;

    private bool enableMouseEnter;
    private bool enableMouseExit;
    private bool enableMouseDown;
    private bool enableMouseUp;
    private bool enableMouseClick;

    private blockLib blockImages;

    void Awake()
    {
        blockImages = GameObject.Find("BlockLib").GetComponent<blockLib>();

        // Inspector references take priority; only empty slots are filled by a recursive search of
        // the stub's children for these exact names, and a slot stays null when no child matches.
        if (null == titleGameobject)
        {
            titleGameobject = FindItemGameObject("item:title");
        }
        if (null == iconGameobject)
        {
            iconGameobject = FindItemGameObject("item:icon");
        }
        if (null == costGameobject)
        {
            costGameobject = FindItemGameObject("item:cost");
        }
        if (null == quantityGameobject)
        {
            quantityGameobject = FindItemGameObject("item:quantity");
        }
    }

    void Start()
    {
        // Covers stubs given a stack before their first frame; the grid calls Render right after
        // instantiating, before Start runs, so for those stubs this draws the same data a second
        // time.
        if (stack != null)
        {
            Render();
        }
    }

    public ItemStubController EnableMouseEvents(ItemGridController parent)
    {
        return EnableMouseEvents(parent, true, true, true, true, true);
    }
    /// <summary>
    /// Still records the parent, but with all five flags false every handler returns early.
    /// </summary>
    public ItemStubController DisableMouseEvents(ItemGridController parent)
    {
        return EnableMouseEvents(parent, false, false, false, false, false);
    }
    /// <summary>
    /// The flags are enter, exit, up, down, click in that order; returning this lets calls be
    /// chained.
    /// </summary>
    public ItemStubController EnableMouseEvents(ItemGridController parent, bool m_enter, bool m_exit, bool m_up, bool m_down, bool m_click)
    {
        enableMouseEnter = m_enter;
        enableMouseExit = m_exit;
        enableMouseUp = m_up;
        enableMouseDown = m_down;
        enableMouseClick = m_click;
        parentGrid = parent;

        return this;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // Each handler needs both its own flag and a parent grid before forwarding to the grid's
        // Trigger method.
        if (!enableMouseEnter || null == parentGrid)
        {
            return;
        }
        parentGrid.TriggerMouseEnter(this);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (!enableMouseExit || null == parentGrid)
        {
            return;
        }
        parentGrid.TriggerMouseExit(this);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (!enableMouseUp || null == parentGrid)
        {
            return;
        }
        parentGrid.TriggerMouseUp(this);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (!enableMouseDown || null == parentGrid)
        {
            return;
        }
        parentGrid.TriggerMouseDown(this);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (!enableMouseClick || null == parentGrid)
        {
            return;
        }
        parentGrid.TriggerMouseClick(this);
    }

    private GameObject FindItemGameObject(string name)
    {
      Transform tr = UnityLookup.FindChildRecursive(transform, name);
      if (null == tr)
      {
        return null;
      }
      return tr.gameObject;
    }

    public void Render()
    {
        if (stack == null)
        {
            Debug.LogError("Missing item data. Cannot render item ui");
            return;
        }
        
        // Any missing target is skipped, so a prefab may leave parts out; the item property reads
        // through stack, which the check above guarantees is set.
        if (null != titleGameobject)
        {
            DrawTitle();
        }
        if (null != iconGameobject)
        {
            DrawIcon();
        }
        if (null != costGameobject)
        {
            DrawCost();
        }
        if (null != quantityGameobject)
        {
            DrawQuantity();
        }
    }

    void DrawTitle()
    {
        // Title, cost and quantity write to the first Text on the target or its children, while
        // the icon needs an Image on the target object itself.
        titleGameobject.GetComponentInChildren<Text>().text = item.GetTitle();
    }
    void DrawCost()
    {
      costGameobject.GetComponentInChildren<Text>().text = item.GetPrice().ToString();
    }
    void DrawIcon()
    {
        iconGameobject.GetComponent<Image>().sprite = item.GetIcon();
    }
    void DrawQuantity()
    {
        quantityGameobject.GetComponentInChildren<Text>().text = stack.GetQuantity().ToString();
    }
}
