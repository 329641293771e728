/*
 * Reads the DialogRunner on its own GameObject at Start and renders once. Each Next call then
 * advances it, logging when no further entry exists.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class GenericDialogController : MonoBehaviour{
    private DialogRunner dialogRunner;
    private bool isTextRendering;

    private void Start() {
        dialogRunner = GetComponent<DialogRunner>();
        RenderText();
    }

    private void TextRenderDone() {
        isTextRendering = false;
    }

    public void Next() {
        // While isTextRendering is set, Next renders again instead of advancing. TextRenderDone is
        // what clears the flag.
        if (isTextRendering) {
            RenderText();
            return;
        }
        if (!dialogRunner.NextDialog()) {
            Debug.Log("END OF DIALOG SEQUENCE");
        }
        RenderText();
    }

    private void RenderText() {
    }

    public void OnPointerClick(PointerEventData eventData) {
    }
}
