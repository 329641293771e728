/*
 * Builds a UI list of saves from metaList, one prefab instance per meta, and raises OnSelect with
 * the meta of the clicked entry. The Cancel button hides the list unless a delete dialog has set
 * modal.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class LoadGameList : MonoBehaviour
{
  public SaveFileMeta[] metaList;
  public GameObject listItemPrefab;
  public GameObject[] listPointers;
  public bool modal = false;
  public int currentPos = 0;

  public LoadGameListEvent OnSelect = new LoadGameListEvent();

	// Use this for initialization
	private void Start () {
    // Render runs only here, so metaList must be assigned before Start; an empty or null list
    // renders nothing.
    if((null != metaList) && (metaList.Length > 0)) {
      Render();
    }
	}

  private void Render() {
    if(null == listItemPrefab) {
      Debug.LogError("Missing list item prefab");
      return;
    }

    GameObject listContainer = GetComponentInChildren<VerticalLayoutGroup>().gameObject;
    listPointers = new GameObject[metaList.Length];

    // The loop runs from the last meta down to the first, so the last meta is instantiated first
    // and gets the initial selection. listPointers is still indexed by meta position.
    for(var i = metaList.Length - 1; i >= 0; i--) {
      SaveFileMeta meta = metaList[i];

      GameObject listItem = Instantiate(listItemPrefab, listContainer.transform, false);
      listPointers[i] = listItem;

      if(i == metaList.Length - 1) { 
        // Selects the item's first child so controller navigation starts inside the list.
        EventSystem.current.SetSelectedGameObject(listItem.transform.GetChild(0).gameObject);
      }

      LoadGameStub stub = listItem.GetComponentInChildren<LoadGameStub>();
      stub.SetMeta(meta, true, this);
      stub.indexPos = i;
      stub.Render();

      // All stub buttons share OnStubClick, which finds the right stub from the selected object.
      stub.GetComponentInChildren<Button>().onClick.AddListener(OnStubClick);
    }

    ScrollRect scroller = GetComponentInChildren<ScrollRect>();
    // A value of 1 scrolls the view to the top.
    scroller.verticalNormalizedPosition = 1.0f;
  }

  public void Update() {
    if(Input.GetButton("Cancel") && !modal) {
      this.gameObject.SetActive(false);
      EventSystem.current.SetSelectedGameObject(EventSystem.current.firstSelectedGameObject);
    }
  }

  private void OnStubClick() {
    GameObject currentGameObject = EventSystem.current.currentSelectedGameObject;
    // This relies on the clicked button being the selected object and sitting under a
    // LoadGameStub.
    LoadGameStub stub = currentGameObject.GetComponentInParent<LoadGameStub>();

    OnSelect.Invoke(stub.GetMeta());
  }

  public void controllerScroll() {
    Debug.Log("contrtoller scroll: " + (1 - currentPos / Mathf.Max(metaList.Length - 1, 1)));
    ScrollRect scroll = GetComponentInChildren<ScrollRect>();
    // Worked example: currentPos 2 with 5 metas gives 0.4.
    scroll.verticalNormalizedPosition = (float)currentPos / (float)metaList.Length;
  }

  /**
   * Custom event wrapper
   **/
  public class LoadGameListEvent: UnityEvent<SaveFileMeta>
  {}
}
