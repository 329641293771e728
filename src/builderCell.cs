/*
 * Represents one cell of the hull editor grid. It holds the cell's hull, system and weapon layers
 * as numeric id strings, plus rotation, flip and hex color, and draws them on child images.
 * Pointer events act through the parent builderCanvas's current tool: isClicked() records an
 * editorAction and then calls isClicked(false) to apply it, pushing the record onto the undo stack
 * only on success. Every layer change goes through tallyHull, tallySystem or tallyWeapon, which
 * keep the canvas's per-type counts and ship totals in step. init() must run before the other
 * members because it resolves the parent and the child images.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using System.Globalization;

public class builderCell : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler {
	// Hull Design Editor
	// meaning:  handles mouse functions and coloring of a single grid cell

	public builderCanvas parentScript; // reference to grid parent 
	public int xpos;			  // assigned x value (in the grid)
	public int ypos;			  // assigned y value (on the grid)
	/// <summary>
	/// Copied from the canvas's current tool each time isClicked(bool) runs.
	/// </summary>
	public char toolState;		   // recorded tool usage
	public string toolVal;

	/// <summary>
	/// Six hex digits in RRGGBB order, written in uppercase by mousePaint and isClicked and reset
	/// to white when the hull is erased.
	/// </summary>
	public	string cState="ffffff"; // recorded color 
	/// <summary>
	/// Empty means no hull; otherwise a decimal index into blockData.HullBlocks. sState and wState
	/// follow the same rule for SystemBlocks and WeaponBlocks.
	/// </summary>
	public	string bState = string.Empty; // recorded hull state 
	public	string sState = string.Empty; // recorded system state 
	public	string wState = string.Empty; // recorded weapon state
	public int rState = 0;  		// recorded rotation state (0-3)
	/// <summary>
	/// 0 is no mirror, 1 mirrors x, 2 mirrors y and 3 mirrors both, as applied by selfFlip.
	/// </summary>
	public int fState = 0;  		// recorded flip state (0-3)

	/// <summary>
	/// Assigned by init from fixed child indexes and null until then.
	/// </summary>
	private Image SystemImg, WeaponImg, BlockImg, HoverImg;
	private Image facingLight;
	public Image fittingMarker;
	public GameObject errorLight;
	public bool ScanVisited = false;


	void Start() {

	}

	/// <summary>
	/// Only a cell that has a hull takes paint. The color is stored as hex through ToByte; for
	/// example (1, 0.5, 0) becomes FF7F00, because 0.5 * 255 = 127.5 truncates to 127.
	/// </summary>
	public void mousePaint() { // set the cell to the current color
		if (bState != string.Empty) {
			BlockImg.color = parentScript.currentColor;
			cState = string.Format ("{0:X2}{1:X2}{2:X2}", ToByte (parentScript.currentColor.r), ToByte (parentScript.currentColor.g), ToByte (parentScript.currentColor.b));
		}
	}

	public void mousePaint(Color _color) { // sets the cell to the color stated
		if (bState != string.Empty) {
			BlockImg.color = _color;
			cState = string.Format ("{0:X2}{1:X2}{2:X2}", ToByte (_color.r), ToByte (_color.g), ToByte (_color.b));
		}
	}

	public void updateGuides(bool grid, bool face) {
		// Only the alpha of the cell's own background image changes; the layer images keep their
		// state.
		if (grid) {
			gameObject.GetComponent<Image> ().color = new Color (gameObject.GetComponent<Image> ().color.r, gameObject.GetComponent<Image> ().color.g, gameObject.GetComponent<Image> ().color.b, 1); 
		} else {
			gameObject.GetComponent<Image> ().color = new Color (gameObject.GetComponent<Image> ().color.r, gameObject.GetComponent<Image> ().color.g, gameObject.GetComponent<Image> ().color.b, 0); 
		}
		// The facing light turns on only over a hull, but turns off for every cell.
		if (face) {
			if (bState != string.Empty) {
				facingLight.gameObject.SetActive (true);
			}
		} else {
			facingLight.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Child order is fixed: 0 block, 1 system, 2 weapon, 3 hover preview, 5 facing light, 6
	/// fitting marker; child 4 is not read. The cell's parent must carry a builderCanvas.
	/// </summary>
	public void init() {
		parentScript = transform.parent.GetComponent<builderCanvas> ();
		HoverImg = transform.GetChild (3).GetComponent<Image> ();
		BlockImg = transform.GetChild (0).GetComponent<Image> ();
		SystemImg = transform.GetChild (1).GetComponent<Image> ();
		WeaponImg = transform.GetChild (2).GetComponent<Image> ();
		facingLight = transform.GetChild (5).GetComponent<Image> ();
		fittingMarker = transform.GetChild (6).GetComponent<Image> ();
		rState = 0;
		fState = 0;
		toolVal = string.Empty;
	}

	/// <summary>
	/// Reads six hex digits pairwise as RRGGBB. For example, FF8000 gives r = 255/255 = 1, g =
	/// 128/255 ≈ 0.502 and b = 0. A string shorter than six characters throws on indexing.
	/// </summary>
	public Color HexToRGB(string color) {
		double r = ((HexToInt (color [1]) + HexToInt (color [0]) * 16d))/255d;
		double g = ((HexToInt (color [3]) + HexToInt (color [2]) * 16d))/255d;
		double b = ((HexToInt (color [5]) + HexToInt (color [4]) * 16d))/255d;
		return new Color ((float)r, (float)g, (float)b);
	}

	/// <summary>
	/// Matches only the digits 0-9 and the uppercase letters A-F. Any other character, lowercase
	/// letters included, falls through and yields 15.
	/// </summary>
	public int HexToInt(char hexChar) {
		switch (string.Empty + hexChar) {
		case "0":return 0;
		case "1":	return 1;
		case "2":return 2;
		case "3":return 3;
		case "4":return 4;
		case "5":return 5;
		case "6":return 6;
		case "7":return 7;
		case "8":return 8;
		case "9":return 9;
		case "A":return 10;
		case "B":return 11;
		case "C":return 12;
		case "D":return 13;
		case "E":return 14;
		case "F":return 15;
		}
		return 15;
	}

	/// <summary>
	/// Restores a cell from saved fields without the tool path's count limits or its wing and
	/// fitting rules. An empty block leaves the cell untouched, a system is applied only together
	/// with a hull, and a weapon only together with a system. Every numeric string must parse, or
	/// int.Parse throws.
	/// </summary>
	public void loadData(string block, string _rotation, string _mirror, string _color, string _system, string _weapon) {
		if (block != string.Empty) {
			// Untally the previous hull first, so the canvas totals do not count both the old
			// block and the new one.
			if (bState != string.Empty)
				tallyHull (int.Parse (bState), true);
			bState = block;
			fState = int.Parse (_mirror);
			rState = int.Parse (_rotation);
			cState = _color;
			BlockImg.gameObject.SetActive (true);
			// The sprite comes from the SpriteRenderer of the table entry at this index, so an id
			// past the end of the table throws.
			BlockImg.sprite = parentScript.blockData.HullBlocks [int.Parse (bState)].GetComponent<SpriteRenderer>().sprite;
			selfRotate (int.Parse (_rotation));
			selfFlip (int.Parse (_mirror));
			BlockImg.color = HexToRGB(_color);
			tallyHull (int.Parse (bState));
			if (parentScript.showFacing) {
				facingLight.gameObject.SetActive (true);
			}
			if (_system != string.Empty) {
				if (sState != string.Empty)
					tallySystem (int.Parse (sState), true);
				// Passing the id through int.Parse normalizes it, so "07" is stored as "7" and the
				// later checks against "5", "6" and "7" can match.
				sState = string.Empty + int.Parse (_system);
				tallySystem (int.Parse (sState));
				SystemImg.gameObject.SetActive (true);
				SystemImg.sprite = parentScript.blockData.SystemBlocks [int.Parse (_system)].GetComponent<SpriteRenderer>().sprite;
				// System ids 5, 6 and 7 are drawn upright and unmirrored; all other systems copy
				// the hull block's rotation and scale.
				if (sState == "5" || sState == "6" || sState == "7") {
					SystemImg.rectTransform.rotation = Quaternion.identity;
					SystemImg.rectTransform.localScale = new Vector3(1f, 1f, 1f);
				} else {
					SystemImg.rectTransform.rotation = BlockImg.rectTransform.rotation;
					SystemImg.rectTransform.localScale = BlockImg.rectTransform.localScale;
				}
				if (_weapon != string.Empty) {
					if (wState != string.Empty)
						tallyWeapon (int.Parse (wState), true);
					wState = string.Empty + int.Parse (_weapon);
					WeaponImg.gameObject.SetActive (true);
					WeaponImg.sprite = parentScript.blockData.WeaponBlocks [int.Parse (wState)].GetComponent<SpriteRenderer>().sprite;
					// The weapon takes the hull's horizontal mirror only and never its vertical
					// flip.
					WeaponImg.rectTransform.localScale = new Vector3 (BlockImg.rectTransform.localScale.x, 1f, 1f);
					tallyWeapon (int.Parse (wState));
				}
			}
		}
	}

	/// <summary>
	/// Builds the undo record before applying the tool, so it captures the state being replaced.
	/// For erase it records the topmost layer present (weapon, then system, then hull), which is
	/// the order in which resetCell removes them; for other tools it records the canvas's current
	/// tool settings.
	/// </summary>
	public void isClicked() { // check the current action state
		editorAction temp;
		if (parentScript.currentTool == 'e') {
			char erasetype = ' ';
			int val = 0;
			if (wState != string.Empty) {erasetype = 'w'; val = int.Parse (wState);}
			else if (sState != string.Empty) {erasetype = 's'; val = int.Parse (sState);}
			else if (bState != string.Empty) {erasetype = 'h'; val = int.Parse (bState);}
			temp = new editorAction (xpos, ypos, parentScript.currentTool, val, fState, rState, BlockImg.color, erasetype);
		}
		else 
			temp = new editorAction (xpos, ypos, parentScript.currentTool, parentScript.currentValue, parentScript.flipValue, parentScript.rotationValue, parentScript.currentColor, ' ');
		// Only a change that actually happened marks the design as changed and becomes undoable.
		if (isClicked (false)) {
			parentScript.hasChanged = true;
			parentScript.undoQueue.Push (temp);
		}
	}

	/// <summary>
	/// Shows the selected palette icon at 30% opacity as a preview; erase shows nothing. System ids
	/// 5 to 7 preview upright, other systems take the block's current orientation, and weapons stay
	/// upright with the block's horizontal mirror.
	/// </summary>
	public void OnPointerEnter(PointerEventData eventData) {
		switch (parentScript.currentTool) {
			case 'h':
				HoverImg.gameObject.SetActive (true);
				HoverImg.sprite = parentScript.hullInfo.icon.sprite; 
				HoverImg.color = new Color (parentScript.hullInfo.icon.color.r, parentScript.hullInfo.icon.color.g, parentScript.hullInfo.icon.color.b, 0.3f);
				HoverImg.rectTransform.rotation = parentScript.hullInfo.icon.rectTransform.rotation;
				HoverImg.rectTransform.localScale = parentScript.hullInfo.icon.rectTransform.localScale;
			break;

			case 's':
				HoverImg.gameObject.SetActive (true);
				HoverImg.sprite = parentScript.hullInfo.icon.sprite; 
				HoverImg.color = new Color (parentScript.hullInfo.icon.color.r, parentScript.hullInfo.icon.color.g, parentScript.hullInfo.icon.color.b, 0.3f);
				if (parentScript.currentValue == 5 || parentScript.currentValue == 6 || parentScript.currentValue == 7) {
					HoverImg.rectTransform.rotation = Quaternion.identity;
					HoverImg.rectTransform.localScale = new Vector3(1f, 1f, 1f);
				} else {
					HoverImg.rectTransform.rotation = BlockImg.rectTransform.rotation;
					HoverImg.rectTransform.localScale = BlockImg.rectTransform.localScale;
				}
			break;

			case 'w':
				HoverImg.gameObject.SetActive (true);
				HoverImg.sprite = parentScript.hullInfo.icon.sprite; 
				HoverImg.color = new Color (parentScript.hullInfo.icon.color.r, parentScript.hullInfo.icon.color.g, parentScript.hullInfo.icon.color.b, 0.3f);
				HoverImg.rectTransform.rotation = Quaternion.identity;
				HoverImg.rectTransform.localScale = new Vector3 (BlockImg.rectTransform.localScale.x, 1f, 1f);
			break;

			case 'e':
			break;
		}
	}

	/// <summary>
	/// Hides the preview for every tool, including erase, where it was never shown.
	/// </summary>
	public void OnPointerExit(PointerEventData eventData) {
		HoverImg.gameObject.SetActive (false);
	}

	/// <summary>
	/// Applies the canvas's current tool to this cell and returns true only if the cell changed. A
	/// refused hull, system or weapon leaves every state field as it was.
	/// </summary>
	public bool isClicked(bool force) {
		toolState = parentScript.currentTool;
		toolVal = string.Empty + parentScript.currentValue;
		Debug.Log ("boop -- " + toolState + ":" + toolVal);
		switch (toolState) {
		case 'h':
			if (toolVal != string.Empty) {
				// A hull cannot be placed or swapped under an existing system.
				if (sState == string.Empty) {
					// Placement is allowed when no palette button limits it, or when the button's
					// total exceeds the count already placed. With a total of 3, placing passes at
					// 2 placed and fails at 3, even when the new block would replace one of the
					// same type.
					if (parentScript.currentButton == null || parentScript.currentButton.total - parentScript.hullButtonTrack [int.Parse (toolVal)] > 0) { // bounds testing
						if (bState != string.Empty)
							tallyHull (int.Parse (bState), true);
						// The stored state is taken from the same tool settings used for drawing,
						// so saving and undo see what is shown.
						bState = toolVal;
						BlockImg.gameObject.SetActive (true);
						BlockImg.sprite = parentScript.blockData.HullBlocks [int.Parse (bState)].GetComponent<SpriteRenderer> ().sprite;
						BlockImg.color = parentScript.currentColor;
						selfRotate (parentScript.rotationValue);
						selfFlip (parentScript.flipValue);
						fState = parentScript.flipValue;
						rState = parentScript.rotationValue;
						cState = string.Format ("{0:X2}{1:X2}{2:X2}", ToByte (parentScript.currentColor.r), ToByte (parentScript.currentColor.g), ToByte (parentScript.currentColor.b));
						tallyHull (int.Parse (bState));
						if (parentScript.showFacing) {
							facingLight.gameObject.SetActive (true);
						}
						return true;
					}
				}
			}
			break;
		case 's':
			if (toolVal != string.Empty && bState != string.Empty) {
				// On a wing hull, only weightless systems or shields fit.
				if (!parentScript.blockData.HullBlocks [int.Parse (bState)].isWing || parentScript.blockData.SystemBlocks [int.Parse (toolVal)].weight == 0 || parentScript.blockData.SystemBlocks [int.Parse(toolVal)].isShield) {			
					// A system can go in only if it is a fitting or no weapon is mounted, so a
					// weapon never sits on a non-fitting system.
					if (parentScript.blockData.SystemBlocks [int.Parse(toolVal)].isFitting || wState == string.Empty) {
						if (parentScript.currentButton == null || parentScript.currentButton.total - parentScript.systemButtonTrack [int.Parse (toolVal)] > 0) {
							if (sState != string.Empty)
								tallySystem (int.Parse (sState), true);
							sState = string.Empty + int.Parse (toolVal);
							Debug.Log (sState);
							SystemImg.gameObject.SetActive (true);
							if (force)
								SystemImg.sprite = parentScript.blockData.SystemBlocks [int.Parse (sState)].GetComponent<SpriteRenderer> ().sprite;
							else
								SystemImg.sprite = parentScript.blockData.SystemBlocks [int.Parse (sState)].GetComponent<SpriteRenderer> ().sprite;
							SystemImg.rectTransform.rotation = BlockImg.rectTransform.rotation;
							SystemImg.rectTransform.localScale = BlockImg.rectTransform.localScale;
							if (sState == "5" || sState == "6" || sState == "7") {
								SystemImg.rectTransform.rotation = Quaternion.identity;
								SystemImg.rectTransform.localScale = new Vector3 (1f, 1f, 1f);
							} else {
								SystemImg.rectTransform.rotation = BlockImg.rectTransform.rotation;
								SystemImg.rectTransform.localScale = BlockImg.rectTransform.localScale;
							}
							tallySystem (int.Parse (sState));
							return true;
						}
					}
				}
			}
			// The missing-hull notice appears when there is no hull or when the wing rule rejects
			// the system; a spent limit shows nothing. When bState is empty, short-circuiting
			// skips parsing toolVal.
			if (bState == string.Empty || (parentScript.blockData.HullBlocks [int.Parse (bState)].isWing && !parentScript.blockData.SystemBlocks [int.Parse(toolVal)].isShield && parentScript.blockData.SystemBlocks [int.Parse(toolVal)].weight != 0)) {
				parentScript.noHull.SetActive(true);
			}
			break;
		case 'w':
			// A weapon needs a system marked as a fitting beneath it.
			if (toolVal != string.Empty && sState != string.Empty && parentScript.blockData.SystemBlocks [int.Parse (sState)].isFitting) {
				if (parentScript.currentButton == null || parentScript.currentButton.total - parentScript.equipButtonTrack [int.Parse (toolVal)] > 0) {
					if (wState != string.Empty)
						tallyWeapon (int.Parse (wState), true);
					wState = string.Empty + int.Parse (toolVal);
					WeaponImg.gameObject.SetActive (true);
					if (force)
						WeaponImg.sprite = parentScript.blockData.WeaponBlocks [int.Parse (wState)].GetComponent<SpriteRenderer> ().sprite;
					else
						WeaponImg.sprite = parentScript.blockData.WeaponBlocks [int.Parse (wState)].GetComponent<SpriteRenderer>().sprite;
					WeaponImg.rectTransform.localScale = new Vector3 (BlockImg.rectTransform.localScale.x, 1f, 1f);
					tallyWeapon (int.Parse (wState));
					return true;
				}
			}
			// The no-fitting notice covers only the fitting rule, not a spent limit.
			if (sState == string.Empty || (!parentScript.blockData.SystemBlocks [int.Parse (sState)].isFitting)) {			
				parentScript.noFitting.SetActive(true);
			}
			break;
		case 'e':
			// Erase removes only the topmost layer on each click.
			if (resetCell ()) {
				return true;
			}
			break;
		}
		return false;
	}

	/// <summary>
	/// A middle click repaints the hull with the current color and records tool 'p' with the old
	/// color for undo. A right click erases the top layer whatever tool is selected. Left clicks
	/// are not handled here.
	/// </summary>
	public void OnPointerClick(PointerEventData eventData) {
		if (eventData.button == PointerEventData.InputButton.Middle) {
			if (bState != string.Empty) {
				editorAction temp = new editorAction(xpos, ypos, 'p', 0, 0, 0, BlockImg.color, ' ');
				mousePaint ();
				parentScript.hasChanged = true;
				parentScript.undoQueue.Push (temp);
			}
		}
		if (eventData.button == PointerEventData.InputButton.Right) {
				char erasetype = ' ';
				int val = 0;
				if (wState != string.Empty) {erasetype = 'w'; val = int.Parse (wState);}
				else if (sState != string.Empty) {erasetype = 's'; val = int.Parse (sState);}
				else if (bState != string.Empty) {erasetype = 'h'; val = int.Parse (bState);}
			editorAction temp = new editorAction (xpos, ypos, 'e', val, fState, rState, BlockImg.color, erasetype);
			if (resetCell ()) {
				parentScript.hasChanged = true;
				parentScript.undoQueue.Push (temp);
			}
		} 
	}

	/// <summary>
	/// Clamps to 0..1 and then truncates, so 1 maps to 255 and 0.999 maps to 254.
	/// </summary>
	static byte ToByte(float f) {
		f = Mathf.Clamp01(f);
		return (byte)(f * 255);
	}

	/// <summary>
	/// Removes one layer, weapon first, then system, then hull, and returns false only on an empty
	/// cell. Each branch untallies before clearing the id, because the tally uses that id to look
	/// up the block's stats.
	/// </summary>
	public bool resetCell() {
		if (wState != string.Empty) {
			tallyWeapon (int.Parse (wState), true);
			wState = string.Empty;
			WeaponImg.gameObject.SetActive (false);
			return true;
		} else if (sState != string.Empty) {
			tallySystem (int.Parse (sState), true);
			sState = string.Empty;
			SystemImg.gameObject.SetActive (false);
			fittingMarker.gameObject.SetActive (false);
			return true;
		} else if (bState != string.Empty) {
			// Removing the hull also resets the color to white: "ffffff" parses to 0xFFFFFF, which
			// gives 255 per channel, divided here by 256.
			cState = "ffffff";
			int val = int.Parse(cState, NumberStyles.HexNumber);
			float r = ((val >> 16) & 0xFF);
			float g = ((val >> 8) & 0xFF);
			float b = ((val) & 0xFF);
			BlockImg.color =  new Color(r / 256, g / 256, b / 256);

			tallyHull (int.Parse (bState), true);
			bState = string.Empty;
			BlockImg.gameObject.SetActive (false);
			// Rotation and flip are reset so that the image left on the block starts unturned and
			// unmirrored.
			rState = 0;
			fState = 0;
			selfRotate (rState);
			selfFlip (fState);
			facingLight.gameObject.SetActive (false);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Rotates only the block image, by -90 degrees about z per step: face 1 gives -90 and face 2
	/// gives -180. The system image copies this rotation at the moment it is placed.
	/// </summary>
	public void selfRotate(int face) {// set the rotation value
		BlockImg.rectTransform.rotation = Quaternion.Euler(new Vector3(0,0,face * -90));
	}

	/// <summary>
	/// Values outside 0-3 leave the block's scale unchanged. The facing light copies only the x
	/// mirror, so it never flips vertically.
	/// </summary>
	public void selfFlip(int face) { // set the inversion value
		switch(face) {
		case 0:
			BlockImg.rectTransform.localScale = new Vector3(1, 1, 1);
			break;
		case 1:
			BlockImg.rectTransform.localScale = new Vector3(-1, 1, 1);
			break;
		case 2:
			BlockImg.rectTransform.localScale = new Vector3(1, -1, 1);
			break;
		case 3:
			BlockImg.rectTransform.localScale = new Vector3(-1, -1, 1);
			break;

		}
		facingLight.rectTransform.localScale = new Vector3(BlockImg.rectTransform.localScale.x, 1, 1);
	}

	/// <summary>
	/// Adds the hull block's weight, maneuvering, power and CPU to the canvas totals and raises its
	/// per-type count; with delete set, it subtracts them instead. Every call sets runScan.
	/// </summary>
	void tallyHull(int blockID, bool delete = false) {
		if (!delete) {
			parentScript.hullButtonTrack [blockID]++;
			parentScript.Weight += (int)parentScript.blockData.HullBlocks [blockID].weight;
			parentScript.Maneuvering += (int)parentScript.blockData.HullBlocks [blockID].maneuvering;
			parentScript.power += (int)parentScript.blockData.HullBlocks [blockID].powerCost;
			parentScript.CPU += (int)parentScript.blockData.HullBlocks [blockID].cpuCopst;
			parentScript.blockTotal++;
		} else {
			parentScript.hullButtonTrack [blockID]--;
			parentScript.Weight -= (int)parentScript.blockData.HullBlocks [blockID].weight;
			parentScript.Maneuvering -= (int)parentScript.blockData.HullBlocks [blockID].maneuvering;
			parentScript.power -= (int)parentScript.blockData.HullBlocks [blockID].powerCost;
			parentScript.CPU -= (int)parentScript.blockData.HullBlocks [blockID].cpuCopst;
			parentScript.blockTotal--;
		}
		parentScript.runScan = true;
	}

	/// <summary>
	/// Does the same bookkeeping for weapons, without maneuvering and without setting runScan.
	/// </summary>
	void tallyWeapon(int blockID, bool delete = false) {
		if (!delete) {
			parentScript.equipButtonTrack [blockID]++;
			parentScript.Weight += (int)parentScript.blockData.WeaponBlocks [blockID].weight;
			parentScript.power += (int)parentScript.blockData.WeaponBlocks [blockID].powerCost;
			parentScript.CPU += (int)parentScript.blockData.WeaponBlocks [blockID].cpuCost;
			parentScript.blockTotal++;
		} else {
			parentScript.equipButtonTrack [blockID]--;
			parentScript.Weight -= (int)parentScript.blockData.WeaponBlocks [blockID].weight;
			parentScript.power -= (int)parentScript.blockData.WeaponBlocks [blockID].powerCost;
			parentScript.CPU -= (int)parentScript.blockData.WeaponBlocks [blockID].cpuCost;
			parentScript.blockTotal--;
		}
	}

	/// <summary>
	/// A negative powerCost or cpuCost counts as supply. For example, a powerCost of -5 adds 5 to
	/// powerMax instead of drawing 5 from power, and removal takes the 5 back off powerMax. Core
	/// systems also update cpuCount and coreList and request a rescan.
	/// </summary>
	void tallySystem(int blockID, bool delete = false) {
		if (!delete) {
			parentScript.systemButtonTrack [blockID]++;
			if (parentScript.blockData.SystemBlocks[blockID].isCore) {parentScript.cpuCount++; parentScript.coreList.Add(this);parentScript.runScan = true;}
			parentScript.Weight += (int)parentScript.blockData.SystemBlocks [blockID].weight;
			parentScript.Maneuvering += (int)parentScript.blockData.SystemBlocks [blockID].maneuvering;
			if (parentScript.blockData.SystemBlocks[blockID].powerCost < 0) {
				parentScript.powerMax += (int)parentScript.blockData.SystemBlocks [blockID].powerCost * -1;
			} else {
				parentScript.power += (int)parentScript.blockData.SystemBlocks [blockID].powerCost;
			}
			if (parentScript.blockData.SystemBlocks[blockID].cpuCost < 0) {
				parentScript.CPUMax += (int)parentScript.blockData.SystemBlocks [blockID].cpuCost * -1;
			} else {
				parentScript.CPU += (int)parentScript.blockData.SystemBlocks [blockID].cpuCost;
			}
			parentScript.capacitor += (int)parentScript.blockData.SystemBlocks [blockID].capacitor;
			parentScript.thrust += (int)parentScript.blockData.SystemBlocks [blockID].thrust;
			parentScript.blockTotal++;
		} else {
			parentScript.systemButtonTrack [blockID]--;
			if (parentScript.blockData.SystemBlocks[blockID].isCore) {parentScript.cpuCount--; parentScript.coreList.Remove(this); parentScript.runScan = true;
				Debug.Log("cpuRemoved");}
			parentScript.Weight -= (int)parentScript.blockData.SystemBlocks [blockID].weight;
			parentScript.Maneuvering -= (int)parentScript.blockData.SystemBlocks [blockID].maneuvering;
			if (parentScript.blockData.SystemBlocks[blockID].powerCost < 0) {
				parentScript.powerMax -= (int)parentScript.blockData.SystemBlocks [blockID].powerCost * -1;
			} else {
				parentScript.power -= (int)parentScript.blockData.SystemBlocks [blockID].powerCost;
			}
			if (parentScript.blockData.SystemBlocks[blockID].cpuCost < 0) {
				parentScript.CPUMax -= (int)parentScript.blockData.SystemBlocks [blockID].cpuCost * -1;
			} else {
				parentScript.CPU -= (int)parentScript.blockData.SystemBlocks [blockID].cpuCost;
			}
			parentScript.capacitor -= (int)parentScript.blockData.SystemBlocks [blockID].capacitor;
			parentScript.thrust -= (int)parentScript.blockData.SystemBlocks [blockID].thrust;
			parentScript.blockTotal--;
		}
	}
}

/// <summary>
/// Snapshot of one edit kept on the canvas undo stack: the cell position, tool, tool value, flip,
/// rotation and color, plus, for erases, which layer ('w', 's' or 'h') was removed.
/// </summary>
public class editorAction {
	public int x, y, rotateState, flipState, toolValue;
	public char toolState, eraseToolState;
	public Color colorState;
	public editorAction(int _x, int _y, char _toolState, int _toolVal, int _flipState, int _rotateState, Color _colorState, char _eraseToolState) {
		x = _x;	y = _y; toolState = _toolState;  eraseToolState = _eraseToolState;  colorState = _colorState; rotateState = _rotateState; flipState = _flipState; toolValue = _toolVal;
	}
}
