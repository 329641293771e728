/*
 * A palette button for one block type in a builder. setData stores the sprite, index, total count
 * and type, and finds HullBlockData and builderCanvas by the GameObject names BlockStats and
 * MainCanvas. The number shown is total minus usage from one of the canvas's tracking arrays: hull
 * and wing share hullButtonTrack, system and decoration share systemButtonTrack, and equipment
 * uses equipButtonTrack. Update refreshes it every frame, and placed and removed change the usage.
 * pressed moves the highlight to this button and selects its block on the canvas.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class blockButton : MonoBehaviour {

	public Image graphicTarget;
	/// <summary>
	/// Number of this block available; the remaining count is worked out from it, never stored.
	/// </summary>
	public int total;
    public int used;
	/// <summary>
	/// Index into the canvas tracking array for this type, so it must be within that array's range.
	/// </summary>
	public int ID;

	private HullBlockData blockData;

	private blockSelect.blockType type;
	private builderCanvas canvas;

	public Text counter;

	public GameObject highlight;

	/// <summary>
	/// Must run before Update, which needs canvas, counter and type.
	/// </summary>
	public void setData(Sprite image, int totalCount, int index, blockSelect.blockType _type){
		graphicTarget.sprite = image;
			ID = index;
			total = totalCount;

			GameObject Stats = GameObject.Find ("BlockStats");
			blockData = Stats.GetComponent<HullBlockData> ();

			Stats = GameObject.Find ("MainCanvas");
			canvas = Stats.GetComponent<builderCanvas> ();

			type = _type;

		// The counter is replaced by the first Text found among the children, including one
		// assigned in the Inspector.
		counter = GetComponentInChildren<Text> ();
		counter.text = "" + total; 
	}


	public void Update(){
		switch (type) {
			case blockSelect.blockType.HULL:
			case blockSelect.blockType.WING:
				// For example, total 5 with 2 tracked shows 3. Types not listed leave the text
				// unchanged.
				counter.text = "" + (total - canvas.hullButtonTrack [ID]);
				break;

			case blockSelect.blockType.SYSTEM:
			case blockSelect.blockType.DECORATION:
				counter.text = "" + (total - canvas.systemButtonTrack [ID]);
				break;

			case blockSelect.blockType.EQUIPMENT:
				counter.text = "" + (total - canvas.equipButtonTrack [ID]);
				break;
		}
	
	}

	/// <summary>
	/// Turns off the previous button's highlight, tells the canvas which block is selected, and
	/// records this button as current.
	/// </summary>
	public void pressed(){
		if (canvas.currentButton != null) {
			canvas.currentButton.highlight.SetActive (false);
		}

		canvas.setBlock (type, ID);
		canvas.currentButton = this;
		highlight.SetActive (true);
	}

	public void placed(){
		switch (type) {
		case blockSelect.blockType.HULL:
		case blockSelect.blockType.WING:
			// Usage rises by one per placement: 2 tracked of 5 becomes 3, and the counter shows 2.
			canvas.hullButtonTrack [ID]++;
			counter.text = "" + (total - canvas.hullButtonTrack [ID]);
			break;

		case blockSelect.blockType.SYSTEM:
		case blockSelect.blockType.DECORATION:
			canvas.systemButtonTrack [ID]++;
			counter.text = "" + (total - canvas.systemButtonTrack [ID]);
			break;

		case blockSelect.blockType.EQUIPMENT:
			canvas.equipButtonTrack [ID]++;
			counter.text = "" + (total - canvas.equipButtonTrack [ID]);
			break;
		}
	}

	public void removed(){
		switch (type) {
		case blockSelect.blockType.HULL:
		case blockSelect.blockType.WING:
			// Gives one back; nothing here keeps the count from going below zero.
			canvas.hullButtonTrack [ID]--;
			counter.text = "" + (total - canvas.hullButtonTrack [ID]);
			break;

		case blockSelect.blockType.SYSTEM:
		case blockSelect.blockType.DECORATION:
			canvas.systemButtonTrack [ID]--;
			counter.text = "" + (total - canvas.systemButtonTrack [ID]);
			break;

		case blockSelect.blockType.EQUIPMENT:
			canvas.equipButtonTrack [ID]--;
			counter.text = "" + (total - canvas.equipButtonTrack [ID]);
			break;
		}
	}
}
