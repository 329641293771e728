/*
 * pressed clears the builder canvas, rebuilds it at gridSize, then hides its parent menu.
 */
using UnityEngine;

public class newButton : MonoBehaviour {
    public int gridSize;
    public builderCanvas canvasUI;

    public void pressed() {
        canvasUI.newDesign(gridSize);
        transform.parent.gameObject.SetActive(false);
    }

}
