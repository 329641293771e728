/*
 * Builds the item UI panel from itemUIPrefab under a parent, stretches it into place, copies the
 * prefab and scene references onto its ItemUIRenderer, and then opens or hides it.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// Creates the item UI from its prefab and links the prefab references to its ItemUIRenderer.
/// </summary>
[Serializable]
public class ItemUIMap
{
    public GameObject itemStubPrefab;
    public GameObject itemGridPrefab;
    public GameObject tabPanelPrefab;
    public GameObject quantityPopupPrefab;
    public GameObject itemDetailPrefab;
    public GameObject itemUIPrefab;
    public DialogRunner dialogRunner;
    public TabGroup tabGroup;
    public GameObject headerPrefab;

    public bool closeOnCreate = true;
    public float padding = 30;

    public GameObject CreateItemUI(Transform parent)
    {
        GameObject gameobject = MonoBehaviour.Instantiate(itemUIPrefab, parent, false);
        ItemUIRenderer renderer = gameobject.GetComponent<ItemUIRenderer>();
        RectTransform rect = gameobject.GetComponent<RectTransform>();
        // Fills the parent's full width and the bottom 89% of its height, inset by padding on
        // every side; with padding 30 the offsets are (30,30) and (-30,-30).
        rect.anchorMin = new Vector2(0, 0);
        rect.anchorMax = new Vector2(1, 0.89f);
        rect.offsetMin = new Vector2(padding, padding);
        rect.offsetMax = new Vector2(padding * -1, padding * -1);

        LinkPrefab(renderer);
        // Close only zeroes alpha and stops raycasts, so the object stays active and can be opened
        // later without being created again.
        if (closeOnCreate)
        {
            renderer.Close();
        }
        else
        {
            renderer.Open();
        }

        return gameobject;
    }

    private void LinkPrefab(ItemUIRenderer itemUIRenderer)
    {
        itemUIRenderer.tabGroup = tabGroup;
        itemUIRenderer.itemStubPrefab = itemStubPrefab;
        itemUIRenderer.itemGridPrefab = itemGridPrefab;
        itemUIRenderer.tabPanelPrefab = tabPanelPrefab;
        itemUIRenderer.quantityPopupPrefab = quantityPopupPrefab;
        itemUIRenderer.itemDetailPrefab = itemDetailPrefab;
        itemUIRenderer.headerPrefab = headerPrefab;
        // When no runner is set, the renderer keeps whatever runner its prefab already holds.
        if (dialogRunner != null)
        {
            itemUIRenderer.dialogRunner = dialogRunner;
        }
    }
}
