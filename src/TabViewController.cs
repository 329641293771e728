/*
 * Groups tab headings so that only one tab's content in a group is shown at a time. Each heading
 * registers with a group handler kept in a static dictionary, keyed by group and shared by every
 * heading. Clicking a heading hides the active tabs in its group and shows its own content. A
 * shown tab's button is disabled, and hiding the tab enables it again.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TabGroupHandler
{
	private List<TabHeadingHandler> tabs;

	public TabGroupHandler(TabGroup g)
	{
		this.tabs = new List<TabHeadingHandler> ();
		this.group = g;
	}
	public TabGroupHandler(TabGroup g, List<TabHeadingHandler> tabs)
	{
		this.tabs = tabs;
		this.group = g;
	}
	public TabGroup group { get; private set; }

	/// <summary>
	/// A tab counts as active when its content object is active in the hierarchy.
	/// </summary>
	public TabHeadingHandler FindActive()
	{
		for (int i = 0; i < tabs.Count; ++i) {
			var tab = tabs [i];
			if (tab.tabContent.activeInHierarchy) {
				return tab;
			}
		}
		return null;
	}

	public List<TabHeadingHandler> FindAllActive()
	{
		var list = new List<TabHeadingHandler>();
		for (int i = 0; i < tabs.Count; ++i) {
			var tab = tabs [i];
			if (tab.IsActive()) {
				list.Add (tab);
			}
		}
		return list;
	}

	public void Add(TabHeadingHandler tab)
	{
		tabs.Add (tab);
	}

	public void Remove(TabHeadingHandler tab)
	{
		tabs.Remove (tab);
	}

}

public class TabHeadingHandler : MonoBehaviour
{
	public GameObject tabContent;
	public TabGroup chosenGroup;
	public Button button;
	private TabGroup currentGroup;
	public bool hideOnStart = true;

	/// <summary>
	/// Static, so all headings in the same group share one handler, and the handlers outlast any
	/// single scene.
	/// </summary>
	private static Dictionary<TabGroup, TabGroupHandler> tabGroup = new Dictionary<TabGroup, TabGroupHandler> ();

	void Awake()
	{
		if (null == button) {
			button = GetComponent<Button> ();
		}
		if (null != button) {
			button.onClick.AddListener (ShowGroupContent);
		}
		// Registers in Awake so that every heading is in its group before the Start calls decide
		// which tabs to show or hide.
		SetGroup (chosenGroup);
	}

	void Start () 
	{
		if (hideOnStart) {
			Hide ();
		} else {
			Show ();
		}
	}

	void OnDestroy()
	{
		UnGroup ();
	}

	/// <summary>
	/// Leaves the old group before switching. NO_GROUP is never registered, so a heading with
	/// NO_GROUP shows its content without hiding any others.
	/// </summary>
	public void SetGroup(TabGroup group)
	{
		if (currentGroup != group) {
			this.UnGroup ();
			this.currentGroup = group;
		}
		if (currentGroup == TabGroup.NO_GROUP) {
			return;
		}

		TabGroupHandler tg = GetGroup (group);
		tg.Add (this);
	}

	public void UnGroup()
	{
		if (currentGroup == TabGroup.NO_GROUP) {
			return;
		}
		TabGroupHandler gt = this.GetCurrentGroup ();
		gt.Remove (this);
		this.currentGroup = TabGroup.NO_GROUP;
	}

	public void ShowGroupContent()
	{
		if (currentGroup != TabGroup.NO_GROUP) {
			HideAllActive ();
		}
		Show ();
	}

	public bool IsActive()
	{
		return tabContent.activeInHierarchy;
	}

	public void Toggle()
	{
		var active = IsActive ();
		if (active) {
			Hide ();
		} else {
			Show ();
		}
	}

	public void Show()
	{
		if (null == tabContent) {
			return;
		}
		tabContent.SetActive (true);
		// The shown tab's button is disabled, so its heading cannot be clicked again while its
		// content is already showing.
		button.interactable = false;
		if (null != EventSystem.current.currentSelectedGameObject) {
			Debug.Log ("current " + EventSystem.current.currentSelectedGameObject.GetComponentInChildren<Text> ().text);
		}
	}

	public void Hide()
	{
		if (null == tabContent) {
			return;
		}
		tabContent.SetActive (false);
		button.interactable = true;
	}

	void HideAllActive()
	{
		var tabs = GetCurrentGroup().FindAllActive ();
		for (int i = 0; i < tabs.Count; ++i) {
			tabs [i].Hide ();
		}
	}

	/// <summary>
	/// Creates a group's handler the first time the group is requested.
	/// </summary>
	private static TabGroupHandler GetGroup(TabGroup group)
	{
		TabGroupHandler tg;
		if (!tabGroup.TryGetValue (group, out tg)) {
			tg = new TabGroupHandler (group);
			tabGroup.Add (group, tg);
		}
		return tg;
	}

	private TabGroupHandler GetCurrentGroup()
	{
		return GetGroup (currentGroup);
	}
}
