/*
 * One editable row of a point list: set fills the row and links it to its PatternController, which
 * ValueChange then notifies.
 */
using UnityEngine;
using UnityEngine.UI;

public class NavCoord : MonoBehaviour {
	public Text index;
	public InputField x;
	public InputField y;
	public SimpleCheckBox checkBox;
	private PatternController parentScript;

	public void set(int _index, Vector2 values, bool shooting, PatternController parent) {
		index.text = string.Empty + _index;
		x.text = string.Empty + values.x;
		y.text = string.Empty + values.y;
		checkBox.setCheck(shooting);
		parentScript = parent;
	}
	
	public Vector2 getPoint() {
		// float.Parse throws on empty or non-numeric text.
		return new Vector2(float.Parse(x.text), float.Parse(y.text));
	}
	
	public void ValueChange() {
		parentScript.updateCoords();
	}
}
