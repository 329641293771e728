using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class LoadGameStub : MonoBehaviour
{
  /**
   * To be honest, this is very fragile
   * We could come up with a better way of displaying / creating elements
   **/
  public GameObject deletePopupPrefab;
  public int indexPos;
  protected LoadGameList parentList;

  private GameObject deletePrompt; // will get instantiated on first delete call
  private SaveFileMeta meta;

  public Text fileName;

  public void SetMeta(SaveFileMeta meta, bool render = true, LoadGameList _parent = null) {
    this.meta = meta;

    if(null != _parent){ parentList = _parent; }
    if(render){ Render(); }
  }

  public SaveFileMeta GetMeta() {
    return this.meta;
  }

  public void OnDeleteClick() {
    // @note on delete files, we could literally break savemanager and storage.
    // savemanager/storage do no check if current file exists, meta exists, or what not

    if(null == deletePrompt){
      deletePrompt = Instantiate(deletePopupPrefab, GetComponentInParent<Canvas>().transform, false);
    }

    GenericConfirmPopup popup = deletePrompt.GetComponent<GenericConfirmPopup>();
    popup.Center();
    popup.HideTitle();
    popup.SetContent("Are you sure you want to delete this save file? This action is permanent!");

    // direct to anonymous func so we can call disable on stub
    if(null != parentList){
      parentList.modal = true;
    }

    popup.Open(delegate() {
      SaveManager.SaveController().Delete(meta);
      gameObject.SetActive(false);
      popup.Hide();

      if(null != parentList){
        parentList.modal = false;
      }
    });
  }

  public void Render() {
    if(null != fileName) {
      fileName.text = this.meta.name + " (" + meta.GetDateModified().ToString("MMM d hh:mm tt") + ")";
    }
  }
}
