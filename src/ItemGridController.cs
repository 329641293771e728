/*
 * Shows one list of item stacks as pooled stub objects inside a grid layout and passes their
 * pointer events on to listeners. Render hides the whole pool, takes an inactive stub or
 * instantiates a new one for each stack in itemList, fills it, and records it in childReference
 * under the item's static hash, which the Find methods read. Stubs are never destroyed; removal
 * only deactivates them, so plain lookups can still return hidden stubs, while the Active variants
 * filter them out. After each render the cell size is rescaled to the layout width.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ItemGridController : MonoBehaviour
{

    public List<StackableItemInterface> itemList;

    public bool enableMouseEvents = true;

    public GameObject itemPrefab;

    [SerializeField]
    private GameObject _layout;
    public readonly ItemEvents itemEvents = new ItemEvents();

    public float minCellWidth = 150;
    public float minCellHeight = 50;

    /// <summary>
    /// Original cell size and layout width, captured on the first RecalcResize call; zero means not
    /// captured yet.
    /// </summary>
    private float oriLayoutCellSizeX;
    private float oriLayoutCellSizeY;
    private float oriLayoutWidth;

    /// <summary>
    /// Maps an item's static hash to every stub rendered for it, in render order; each Render
    /// rebuilds it from scratch, and stubs stay listed after DeactivateStubs hides them.
    /// </summary>
    private Dictionary<string, List<GameObject>> childReference = new Dictionary<string, List<GameObject>>();

    /// <summary>
    /// Every stub ever created, reused by CreateItemStub; 120 is only the starting capacity, not a
    /// limit.
    /// </summary>
    private List<GameObject> itemPool = new List<GameObject>(120);

    /// <summary>
    /// Layout gameobject that holds all the items rendered in this component.
    /// </summary>
    public GameObject layout
    {
        get
        {
            // Falls back to a direct child named ItemPanel when no layout was assigned in the
            // inspector.
            if (null == _layout)
            {
                _layout = gameObject.transform.Find("ItemPanel").gameObject;
            }
            return _layout;
        }
        set
        {
            _layout = value;
        }
    }

    void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// Sort the list of item in the grid by name.
    /// </summary>
    public void SortName()
    {
        // Sorts in place by title; the stubs keep their old order until Render runs again.
        itemList.Sort((a, b) => a.GetItemData().GetTitle().CompareTo(b.GetItemData().GetTitle()));
    }

    public GameObject FindItemStub(ItemDataInterface item)
    {
        List<GameObject> list = FindItemStubs(item);
        if (list == null)
        {
            return null;
        }
        // Entries are always created holding one stub, so this is the earliest stub rendered for
        // the item in the last Render.
        return list[0];
    }

    public GameObject FindItemStub(StackableItemInterface stack)
    {
        return FindItemStub(stack.GetItemData());
    }

    public ItemStubController FindItemStubController(StackableItemInterface stack)
    {
        return FindItemStubController(stack.GetItemData());
    }

    public ItemStubController FindItemStubController(ItemDataInterface item)
    {
        GameObject stub = FindItemStub(item);
        if (null == stub)
        {
            return null;
        }
        return stub.GetComponentInChildren<ItemStubController>();
    }

    public List<GameObject> FindItemStubs(StackableItemInterface stack)
    {
        return FindItemStubs(stack.GetItemData());
    }

    public List<GameObject> FindItemStubs(ItemDataInterface item)
    {
        List<GameObject> list;
        // Lookup is by GetStaticHashCode, so separate item objects that share that key resolve to
        // the same stubs.
        if (!childReference.TryGetValue(item.GetStaticHashCode(), out list))
        {
            return null;
        }
        return list;
    }

    public ItemStubController FindActiveItemStubController(ItemDataInterface item)
    {
        GameObject stub = FindActiveItemStub(item);
        if (null == stub)
        {
            return null;
        }
        return stub.GetComponentInChildren<ItemStubController>();
    }

    public GameObject FindActiveItemStub(ItemDataInterface item)
    {

        List<GameObject> stubs = FindActiveItemStubs(item);
        if (stubs == null || stubs.Count == 0)
        {
            return null;
        }

        return stubs[0];
    }

    public List<GameObject> FindActiveItemStubs(ItemDataInterface item)
    {
        // Returns null when the item was never rendered, but an empty list when it was rendered
        // and all its stubs are hidden; FindActiveItemStub treats both as no match.
        List<GameObject> found = new List<GameObject>();
        List<GameObject> stubs = FindItemStubs(item);
        if (stubs == null)
        {
            return null;
        }
        for (int k = 0; k < stubs.Count; k++)
        {
            if (stubs[k].activeInHierarchy)
            {
                found.Add(stubs[k]);
            }
        }
        return found;
    }

    public void ClearGrid()
    {
        // Hides every pooled stub so CreateItemStub can reuse it; the null check skips pool
        // entries whose objects were destroyed elsewhere.
        for (int k = 0; k < itemPool.Count; k++)
        {
            GameObject stub = itemPool[k];
            if (null != stub)
            {
                stub.SetActive(false);
            }
        }
    }

    public bool RemoveGridItem(ItemDataInterface data, bool update = true)
    {
        // Matches with CompareItem and removes only the first matching stack, while
        // DeactivateStubs hides every stub stored under the item's static hash.
        int index = itemList.FindIndex(stack => stack.GetItemData().CompareItem(data));
        if (index == -1)
        {
            return false;
        }
        itemList.RemoveAt(index);
        // With update false the list changes but the stubs stay visible until the next Render.
        if (!update)
        {
            return true;
        }

        // The stack is already gone from itemList here, so a false result only means no stubs were
        // recorded for it.
        return DeactivateStubs(data);
    }

    private bool DeactivateStubs(ItemDataInterface data)
    {
        List<GameObject> stubs = FindItemStubs(data);

        if (stubs == null || stubs.Count == 0)
        {
            return false;
        }

        for (int k = 0; k < stubs.Count; k++)
        {
            GameObject stub = stubs[k];
            stub.SetActive(false);
        }

        return true;
    }

    public void Render()
    {
        if (null == itemPrefab)
        {
            Debug.LogError("Missing item prefab. cannot render grid");
            return;
        }
        // The pool must be hidden and the map cleared first, or stubs from the previous render
        // would stay visible and listed.
        ClearGrid();
        childReference.Clear();
        Transform layoutTransform = layout.transform;

        for (int k = 0; k < itemList.Count; k++)
        {
            StackableItemInterface stack = itemList[k];
            GameObject gameobject = CreateItemStub(layoutTransform);
            ItemStubController ic = gameobject.GetComponent<ItemStubController>();
            ic.stack = stack;
            if (enableMouseEvents)
            {
                ic.EnableMouseEvents(this);
            }
            else
            {
                ic.DisableMouseEvents(this);
            }
            ic.Render();

            // Several stacks with the same static hash share one entry, each adding its own stub.
            List<GameObject> stubs = FindItemStubs(stack);
            if (stubs == null)
            {
                childReference.Add(stack.GetItemData().GetStaticHashCode(), new List<GameObject> { gameobject });
            }
            else
            {
                stubs.Add(gameobject);
            }
        }
        RecalcResize();
    }

    /// <summary>
    /// Create itemStub
    /// </summary>
    /// <param name="layoutTransform">parent transform</param>
    /// <returns></returns>
    GameObject CreateItemStub(Transform layoutTransform)
    {

        // The first inactive pooled stub is taken; since Render hides the whole pool beforehand, a
        // re-render reuses stubs in pool order.
        for (int k = 0; k < itemPool.Count; k++)
        {
            GameObject go = itemPool[k];
            if (!go.activeSelf)
            {
                go.transform.SetParent(layoutTransform);
                go.SetActive(true);
                return go;
            }
        }
        GameObject newItemStub = Instantiate(itemPrefab, layoutTransform, false);
        itemPool.Add(newItemStub);
        return newItemStub;
    }

    /// <summary>
    /// Resize cell to the grid according to layout width
    /// </summary>
    public void RecalcResize()
    {
        GridLayoutGroup grid = layout.GetComponent<GridLayoutGroup>();
        RectTransform tf = layout.GetComponent<RectTransform>();

        Vector2 spacing = grid.spacing;

        // The originals are stored only once, so later calls scale from the first-seen cell size
        // and width rather than from the already adjusted cellSize.
        if (oriLayoutCellSizeX == 0 && oriLayoutCellSizeY == 0)
        {
            oriLayoutCellSizeX = grid.cellSize.x;
            oriLayoutCellSizeY = grid.cellSize.y;
        }

        if (oriLayoutWidth == 0)
        {
            oriLayoutWidth = tf.rect.width;
        }

        float width = oriLayoutCellSizeX;
        float height = oriLayoutCellSizeY;
        float ratio = width / height;

        // Example: original cell 200x100, width 800, constraintCount 4, spacing.x 10 gives 800/4 -
        // 20 = 180 wide and 180/2 = 90 high; clamping to [150,200] and [50,100] keeps 180x90. Each
        // column is charged twice the horizontal spacing, and the original size is the upper
        // bound.
        float calceWidth = (oriLayoutWidth / grid.constraintCount) - (spacing.x * 2f);
        float calcHeight = (calceWidth / ratio);

        Vector2 newSize = new Vector2(Mathf.Clamp(calceWidth, minCellWidth, width), Mathf.Clamp(calcHeight, minCellHeight, height));

        grid.cellSize = newSize;
    }

    /// <summary>
    /// Each Trigger method hands the stub's stack, not the stub itself, to the matching itemEvents
    /// listeners; stubs call these from their pointer callbacks.
    /// </summary>
    public void TriggerMouseEnter(ItemStubController itemHandler)
    {
        itemEvents.TriggerMouseEnter(itemHandler.stack);
    }
    public void TriggerMouseExit(ItemStubController itemHandler)
    {
        itemEvents.TriggerMouseExit(itemHandler.stack);
    }
    public void TriggerMouseUp(ItemStubController itemHandler)
    {
        itemEvents.TriggerMouseUp(itemHandler.stack);
    }
    public void TriggerMouseDown(ItemStubController itemHandler)
    {
        itemEvents.TriggerMouseDown(itemHandler.stack);
    }
    public void TriggerMouseClick(ItemStubController itemHandler)
    {
        itemEvents.TriggerMouseClick(itemHandler.stack);
    }
}
