/*
 * Clicking sets the builder canvas's current tool to this button's assigned character, found once
 * in Start.
 */
using UnityEngine;

public class builderButton : MonoBehaviour
{
  public GameObject tool;
  public GameObject canvas;

  public char assignedChar;

  builderCanvas script;

	void Start ()
  {
    script = canvas.GetComponent<builderCanvas>();
	}
	

	void Update ()
  {
	
	}
  public void isClicked()
  {
    script.currentTool = assignedChar;
  }
}
