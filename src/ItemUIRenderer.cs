/*
 * Shows named tabs of item stacks, one grid per tab, together with an item detail panel, a
 * quantity popup and an optional header. AddTab only stores lists in itemDictionary. Render then
 * builds a tab panel and grid for each name not yet seen, or re-feeds the existing grid, lays out
 * the tab headings in rows of tabMaxCol, and creates the popup and header once. Grids created here
 * report mouse enter to OnMouseEnter, which fills the detail panel, and clicks to OnItemClick,
 * which opens the quantity dialog.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// This is UI Container/Controller
///  
/// This component will take any ItemDataInterface and render it on the UI.
/// If you created custom ItemAbstract class, you can edit the ItemStubController prefab to customize the item UI.
/// 
/// This component has series of Render() review the flow to understand what methods are actually called to show things up.
/// 
/// Simple usage of this component.
/// 
/// 1. Call AddTab(). this will register tab information. this will not render anything at first.
/// 2. Call Render(). this will render whole tabs and items in grid.
/// 
/// 
/// </summary>
public class ItemUIRenderer : RendererEventAbstract
{
    public GameObject headerPrefab;
    public GameObject itemStubPrefab;
    public GameObject itemGridPrefab;
    public GameObject tabPanelPrefab;
    public GameObject quantityPopupPrefab;
    public GameObject itemDetailPrefab;

    public GameObject tabWrapper;
    public GameObject itemDetailWrapper;
    public GameObject itemDetailPlaceholder;

    public GameObject headerWrapper;

    public DialogRunner dialogRunner;
    public TabGroup tabGroup;

    private GameObject itemDetail;
    private GameObject qtyPopup;
    private GameObject header;

    private DialogController dialogController;
    private QuantityController qtyController;

    /// <summary>
    /// Maps a tab name to its stacks; the same list objects are handed to the grids, so clearing a
    /// grid's itemList also empties the list stored here.
    /// </summary>
    public Dictionary<string, List<StackableItemInterface>> itemDictionary = new Dictionary<string, List<StackableItemInterface>>();
    private List<GameObject> tabPanels = new List<GameObject>();

    /// <summary>
    /// Headings per row, used both to place the headings and to count rows when shifting tab
    /// content down.
    /// </summary>
    private int tabMaxCol = 8;

    private CanvasGroup _canvasGroup;
    public CanvasGroup canvasGroup
    {
        get
        {
            if (null == _canvasGroup)
            {
                _canvasGroup = GetComponent<CanvasGroup>();
            }
            return _canvasGroup;
        }
    }

    /// <summary>
    /// Maps a tab name to the grid object created for it; RenderTab fills it once per name, and
    /// Render uses it to tell a first render from a re-render.
    /// </summary>
    private Dictionary<string, GameObject> itemGridReference = new Dictionary<string, GameObject>();

    // Use this for initialization
    void Start()
    {
    }

    public void Open()
    {
        // Visibility is controlled only through the CanvasGroup; the GameObject stays active
        // either way.
        canvasGroup.blocksRaycasts = true;
        canvasGroup.alpha = 1f;
    }
    public void Close()
    {
        canvasGroup.blocksRaycasts = false;
        canvasGroup.alpha = 0f;
    }
    public void AddTab(string name, List<ItemDataInterface> items)
    {
      // ItemFactory wraps each data item, which is then stored as a stack with quantity 0.
      List<StackableItemInterface> StackItems = new List<StackableItemInterface>(items.Count);
      for (int k = 0; k < items.Count; k++)
      {
          ItemAbstract item = ItemFactory.Instance.Create(items[k]);
          StackItems.Add(new ItemStack(item, 0));
      }
      AddTab(name, StackItems);
    }
    public void AddTab(string name, List<StackableItemInterface> stacks)
    {
        // Dictionary.Add throws on a duplicate key, so each tab name can be added only once.
        itemDictionary.Add(name, stacks);
    }

    public GameObject GetPopup()
    {
        return qtyPopup;
    }
    public QuantityController GetQuantityController()
    {
        return qtyController;
    }
    public GameObject FindItemGrid(string k)
    {
        GameObject grid;
        itemGridReference.TryGetValue(k, out grid);
        return grid;
    }
    public ItemGridController FindItemGridController(string k)
    {
        GameObject go = FindItemGrid(k);
        return null == go ? null : FindItemGrid(k).GetComponentInChildren<ItemGridController>();
    }
    public List<ItemGridController> GetAllGridControllers()
    {
        List<ItemGridController> list = new List<ItemGridController>();
        foreach (KeyValuePair<string, GameObject> pair in itemGridReference)
        {
            GameObject grid = pair.Value;
            ItemGridController gridController = grid.GetComponentInChildren<ItemGridController>();
            if (null != gridController)
            {
                list.Add(gridController);
            }
        }
        return list;
    }
    public void EmptyGrid(bool render)
    {
        foreach (KeyValuePair<string, GameObject> pair in itemGridReference)
        {
            GameObject grid = pair.Value;
            ItemGridController gridController = grid.GetComponentInChildren<ItemGridController>();
            if (null != gridController)
            {
                // Clearing the shared list also empties the tab's entry in itemDictionary; with
                // render false the old stubs stay visible.
                gridController.itemList.Clear();
                if (render)
                {
                    gridController.Render();
                }
            }
        }
    }

    public GameObject FindActiveItemStub(ItemDataInterface item)
    {
        // GetComponentsInChildren without includeInactive skips grids on inactive objects; the
        // first grid in hierarchy order that has an active stub wins.
        ItemGridController[] gridControllers = GetComponentsInChildren<ItemGridController>();
        for (var k = 0; k < gridControllers.Length; k++)
        {
            ItemGridController controller = gridControllers[k];
            GameObject stub = controller.FindActiveItemStub(item);
            if (null != stub)
            {
                return stub;
            }
        }
        return null;
    }

    public GameObject FindItemStub(ItemDataInterface item)
    {
        ItemGridController[] gridControllers = GetComponentsInChildren<ItemGridController>();
        for (var k = 0; k < gridControllers.Length; k++)
        {
            ItemGridController controller = gridControllers[k];
            GameObject stub = controller.FindItemStub(item);
            if (null != stub)
            {
                return stub;
            }
        }
        return null;
    }

    public List<GameObject> FindItemStubs(ItemDataInterface item)
    {
        ItemGridController[] gridControllers = GetComponentsInChildren<ItemGridController>();
        List<GameObject> list = new List<GameObject>();
        for (var k = 0; k < gridControllers.Length; k++)
        {
            ItemGridController controller = gridControllers[k];
            // Collects at most one stub per grid, the first one recorded for the item, whether it
            // is active or not.
            GameObject stub = controller.FindItemStub(item);
            if (null != stub)
            {
                list.Add(stub);
            }
        }
        return list;
    }

    /// <summary>
    /// Render all the component
    /// </summary>
    public override void Render()
    {
        TriggerRenderStart();

        int tabIndex = 0;
        // tabIndex follows dictionary enumeration order; when RenderTab creates a tab, only index
        // 0 gets hideOnStart cleared.
        foreach (KeyValuePair<string, List<StackableItemInterface>> pair in itemDictionary)
        {
            ItemGridController gridController = FindItemGridController(pair.Key);
            if (null == gridController)
            {
                RenderTab(tabIndex, pair.Key, pair.Value);
            }
            else
            {
                // For an existing grid only the list and prefab are replaced before rendering; the
                // event subscriptions made in RenderTab stay in place.
                gridController.itemList = pair.Value;
                gridController.itemPrefab = itemStubPrefab;
                gridController.Render();
            }
            tabIndex++;
        }

        RecalcTabPosition();

        // Built on the first Render; if the prefab is missing the popup stays null, and each later
        // Render tries again.
        if (null == qtyPopup)
        {
            qtyPopup = CreateQtyPopup();
        }

        RenderHeader();

        TriggerRenderComplete();
    }

    private void RenderHeader()
    {
        if (null == headerWrapper)
        {
            return;
        }
        // The header is created once, and only when both wrapper and prefab exist; it then
        // stretches to fill the wrapper.
        if (null == headerPrefab || null != header)
        {
            return;
        }
        header = MonoBehaviour.Instantiate(headerPrefab, headerWrapper.transform, false);
        RectTransform rt = header.GetComponent<RectTransform>();
        rt.anchorMin = new Vector2(0, 0);
        rt.anchorMax = new Vector2(1, 1);
        rt.offsetMin = new Vector2(0, 0);
        rt.offsetMax = new Vector2(0, 0);
    }

    private void RenderTab(int index, string heading, List<StackableItemInterface> items)
    {
        GameObject panel = CreateTabPanel();
        // The tab panel prefab must have direct children named TabHeading and TabContent.
        GameObject tabHeading = panel.transform.Find("TabHeading").gameObject;
        GameObject tabContent = panel.transform.Find("TabContent").gameObject;

        TabHeadingHandler tabHandler = panel.GetComponentInChildren<TabHeadingHandler>();
        tabHandler.SetGroup(tabGroup);
        if (index == 0)
        {
            tabHandler.hideOnStart = false;
        }

        tabHeading.GetComponentInChildren<Text>().text = heading;

        GameObject grid = CreateItemGrid(tabContent);
        ItemGridController gridController = grid.GetComponent<ItemGridController>();
        gridController.itemList = items;
        gridController.itemPrefab = itemStubPrefab;
        gridController.Render();

        // Subscribed only here, when the grid is first created, so later passes through Render do
        // not subscribe again.
        gridController.itemEvents.OnMouseEnter(OnMouseEnter);
        gridController.itemEvents.OnMouseClick(OnItemClick);

        itemGridReference.Add(heading, grid);

        tabPanels.Add(panel);
    }

    private void RecalcTabPosition()
    {
        int totalItems = tabPanels.Count;
        if (totalItems == 0)
        {
            return;
        }

        float padding = 0.1f;
        // The baseline is read from the prefab, not from the live panel, so repeated calls give
        // the same result instead of adding up the shift.
        Vector2 contentMax = tabPanelPrefab.transform.Find("TabContent").GetComponent<RectTransform>().offsetMax;
        for (int k = 0; k < totalItems; k++)
        {
            GameObject tabPanel = tabPanels[k];
            GameObject tabHeading = tabPanel.transform.Find("TabHeading").gameObject;
            GameObject tabContent = tabPanel.transform.Find("TabContent").gameObject;

            RectTransform rectHeading = tabHeading.GetComponent<RectTransform>();
            RectTransform rectContent = tabContent.GetComponent<RectTransform>();

            PositionHeading(k, rectHeading, padding);

            float headingHeight = rectHeading.rect.height;
            float headingWidth = rectHeading.rect.width;



            // Integer division of the tab count: with tabMaxCol 8, 5 tabs give 0 rows and 10 tabs
            // give 1.
            int rows = totalItems / tabMaxCol;

            // Example: a heading 120 wide and 40 high with padding 0.1 gives 40 + 12 = 52, so with
            // 10 tabs every panel's content top moves 52 below the prefab's value.
            float moveMax = headingHeight + headingWidth * padding;

            float newContentMaxY = contentMax.y + (moveMax * rows) * -1;

            rectContent.offsetMax = new Vector2(contentMax.x, newContentMaxY);
        }
    }

    private void PositionContent(RectTransform tabContentRect)
    {
    }
    private void PositionHeading(int index, RectTransform tabHeadingRect, float margin)
    {
        float width = tabHeadingRect.rect.width;
        float height = tabHeadingRect.rect.height;

        // Anchoring to the top-left corner makes the offsets measure from that corner, which is
        // why the vertical values are negated below.
        tabHeadingRect.anchorMin = new Vector2(0, 1);
        tabHeadingRect.anchorMax = new Vector2(0, 1);

        // Example: index 9 with a 120x40 heading and margin 0.1 gives col 1 and row 1, left = 132
        // and top = 40 + 12 = 52, so offsetMin is (132, -92) and offsetMax is (252, -52). The
        // vertical gap is also taken from the width times the margin.
        int col = index % tabMaxCol;
        int row = index / tabMaxCol;


        float left = (width + (width * margin)) * col;
        float top = (height + (width * margin)) * row;

        tabHeadingRect.offsetMin = new Vector2(left, (top + height) * -1);
        tabHeadingRect.offsetMax = new Vector2(left + width, (top) * -1);
    }

    private GameObject CreateTabPanel()
    {
        GameObject panel = MonoBehaviour.Instantiate(tabPanelPrefab, tabWrapper.transform, false);

        RectTransform rt = panel.GetComponent<RectTransform>();
        rt.anchoredPosition = tabWrapper.GetComponent<RectTransform>().anchoredPosition;
        // Insets the panel 25 units from each edge of tabWrapper; these offsets fully set the
        // rect, replacing the position assigned just above.
        rt.offsetMax = new Vector2(-25f, -25f);
        rt.offsetMin = new Vector2(25f, 25f);

        return panel;
    }

    private GameObject CreateItemGrid(GameObject parent, float space = 10f)
    {
        GameObject grid = MonoBehaviour.Instantiate(itemGridPrefab, parent.transform);

        RectTransform rt = grid.GetComponent<RectTransform>();
        rt.anchoredPosition = parent.GetComponent<RectTransform>().anchoredPosition;
        // Insets the grid by space on every side, 10 by default.
        rt.offsetMax = new Vector2(space * -1f, space * -1f);
        rt.offsetMin = new Vector2(space, space);

        return grid;
    }

    private void OnMouseEnter(StackableItemInterface stack)
    {
        // The placeholder is hidden on the first hover, and the detail view is created on demand
        // and then reused for every later item.
        if (itemDetailPlaceholder.activeSelf)
        {
            itemDetailPlaceholder.SetActive(false);
        }

        if (null == itemDetail)
        {
            itemDetail = CreateItemDetail(itemDetailWrapper.transform);
        }

        ItemDetailController controller = itemDetail.GetComponent<ItemDetailController>();
        controller.item = stack.GetItemData();
        controller.Render();
    }

    private void OnItemClick(StackableItemInterface stack)
    {
        if (null == qtyPopup)
        {
            Debug.LogError("Missing quantity popup gameobject");
            return;
        }
        // Each click resets the popup to quantity 1 for the clicked stack before the dialog opens.
        qtyController.stack = stack;
        qtyController.SetValue(1);
        qtyController.Render();
        dialogController.Open();
    }

    private GameObject CreateQtyPopup()
    {
        if (null == quantityPopupPrefab)
        {
            Debug.LogError("Missing quantity prefab reference. cannot instantiate");
            return null;
        }

        // Parented to the nearest Canvas above this object rather than to the renderer, and starts
        // inactive.
        GameObject popup = MonoBehaviour.Instantiate(quantityPopupPrefab, GetComponentInParent<Canvas>().transform, false);
        popup.SetActive(false);

        // Both controllers are expected on the popup's root object.
        dialogController = popup.GetComponent<DialogController>();
        qtyController = popup.GetComponent<QuantityController>();
        dialogController.Center();

        if (null != dialogRunner)
        {
            dialogController.dialogRunner = dialogRunner;
        }
        return popup;
    }

    private GameObject CreateItemDetail(Transform parent)
    {
        GameObject detail = MonoBehaviour.Instantiate(itemDetailPrefab, parent, false);
        RectTransform rt = detail.GetComponent<RectTransform>();
        rt.anchorMin = new Vector2(0, 0);
        rt.anchorMax = new Vector2(1, 1);
        // Insets the detail view 25 units on every side except the right, where the inset is 7.
        rt.offsetMin = new Vector2(25f, 25f);
        rt.offsetMax = new Vector2(-7f, -25f);

        return detail;
    }
}
