/*
 * A clickable level tile that shows its LevelData icon, dims it when locked and swaps the frame
 * sprite when selected. A click on an unlocked tile selects it, plays a sound and raises
 * onSelectStateChange for LevelGrid to handle. Outside the tutorial, ButtonSelect also opens
 * mission dialogs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class LevelGridTile : MonoBehaviour, IPointerClickHandler {

  public class LockStateEvent : UnityEvent<bool, LevelGridTile> {}

  public LevelData data;
  private bool _isLocked;
  public Sprite selectSprite;
  public Sprite defaultSprite;
  public Image frame;
  public Image icon;
  public LockStateEvent onLockStateChange = new LockStateEvent();
  public LockStateEvent onSelectStateChange = new LockStateEvent();
  private bool selected;
  private bool shownHint = false;

  private void Awake() {
    // Missing sprites fall back to the frame's current sprite, so a tile with no select sprite
    // looks the same when selected.
    if (null == defaultSprite) {
      defaultSprite = frame.sprite;
    }
    if (null == selectSprite) {
      selectSprite = defaultSprite;
    }
  }

  public void Update() {
    // The icon is copied every frame, so a later change to data.icon still shows up.
    if (data != null && data.icon != null) {
      icon.sprite = data.icon;
    }
  }

  public void Render() {
    if (null == data) {
      Debug.LogError("Missing level data");
    }
  }

  public void Unlock() {
    _isLocked = false;
    Color color = new Color(1, 1, 1, 1);
    icon.color = color;
    onLockStateChange.Invoke(false, this);
  }

  public void Lock() {

    _isLocked = true;
    // A locked icon is drawn dark grey at half opacity; Unlock restores full white.
    Color color = new Color(0.1f, 0.1f, 0.1f, 0.5f);
    icon.color = color;
    onLockStateChange.Invoke(true, this);
  }

  public void SetLockState(bool state) {
    // Here true means unlocked and false means locked.
    if (state) {
      Unlock();
    } else {
      Lock();
    }
  }

  public void ButtonSelect() {
    frame.sprite = selectSprite;
    selected = true;
   // For an unlocked tile outside the tutorial, other than ID 10, the briefing dialog for this ID
   // opens on each selection until it is completed. After that a hint dialog opens once per tile
   // instance.
   if(!_isLocked){
     if(TutorialController.IsTutorialActive()){
 
      return;
    }

    if(data.GetID()==10){
      return;
    }

    if(!DialogManager.IsDialogComplete("BruceMission"+data.GetID()))
    {
      DialogManager.OpenDialog("BruceMission"+data.GetID());
    }else
    {
        if(!shownHint){
        DialogManager.OpenDialog("ShannaMission"+data.GetID());
        shownHint = true;
        }
      
    }
   }
  }

  public void UnSelect() {
    frame.sprite = defaultSprite;
    selected = false;
  }

  public  bool isLocked {
    get {
      return _isLocked;
    }
    private set {
      SetLockState(value);
    }
  }

  public void OnPointerClick(PointerEventData eventData) {
    if (isLocked) {
      return;
    }
    ButtonSelect();
    GetComponent<AudioSourceLinkUI>().playAudio("DOWN");
    onSelectStateChange.Invoke(selected, this);

  }
}
