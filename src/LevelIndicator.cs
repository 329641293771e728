/*
 * A map marker for one level that shows either its on object or its off object. It raises onSelect
 * when clicked or focused by the event system, and LevelController listens to that event and
 * switches markers on and off.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class LevelIndicator : Selectable, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler {

  public class OnSelectEvent : UnityEvent<LevelIndicator> {}

  public GameObject onGameObject;
  public GameObject offGameObject;

  public LevelData levelData;
  private bool on;
  public LevelIndicator.OnSelectEvent onSelect = new LevelIndicator.OnSelectEvent();

  public void On() {
    onGameObject.SetActive(true);
    offGameObject.SetActive(false);
    on = true;
  }

  public void Off() {
    onGameObject.SetActive(false);
    offGameObject.SetActive(true);
    on = false;
  }

  public void Toggle() {
    if (on) {
      Off();
    } else {
      On();
    }
  }

  public void Update() {
    // Reports a selection when the event system focuses this marker while it is off. Once
    // LevelController turns the marker on, the check stops firing every frame.
    if (EventSystem.current.currentSelectedGameObject == gameObject && !on) {
  
      GetComponent<AudioSourceLinkUI>().playAudio("DOWN");
      onSelect.Invoke(this);
    }
  }

  public void OnPointerClick(PointerEventData eventData) {
    GetComponent<AudioSourceLinkUI>().playAudio("DOWN");
    onSelect.Invoke(this);
  }
  public void OnPointerEnter(PointerEventData eventData) {
  }
  public void OnPointerExit(PointerEventData eventData) {
  }
}
