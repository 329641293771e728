using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.Events;
public class ItemDetailController : MonoBehaviour {
	public Text title;
	public Text description;
	public Image icon; 
	public GameObject attributes;
    public GameObject keyValuePrefab;
    public GameObject valueOnlyPrefab;
    private Dictionary<string, string> attributeKeyValueMap = new Dictionary<string, string>() {
        {"cpu_cost", "Cpu Cost"},
        {"power_cost", "Power Cost"},
        {"weight", "Weight"},
        {"maneuvering", "Maneuvering"},
        {"thrust", "Thrust"},
        { "capacitor", "Capacitor"},
        { "hp_bonus", "HP Bonus" },
    };
    private ItemDataInterface _item;
    public ItemDataInterface item {
        get {
            return _item;
        }
        set {
            _item = value;
            // when item is set - reset the rendered state
            this.rendered = false;
        }
    }

    private bool rendered = false;

	void Start () {
		if(null == this.title) {
            this.title = UnityLookup.FindChildRecursive<Text>(this.transform, "item:title", true);
        }
		if(null == this.description) {
			this.description = UnityLookup.FindChildRecursive<Text>(this.transform, "item:description", true);
		}
		if(null == this.attributes) {
			this.attributes = UnityLookup.FindChildRecursive(this.gameObject, "item:attributes");
		}
        if(null == this.icon) {
            this.icon = UnityLookup.FindChildRecursive<Image>(this.transform, "item:icon", true);
        }

        if(this.HasRendered() && this._item != null) {
            this.Render();
        }
	}
    public bool HasRendered () {
        return rendered;
    }

    /// <summary>
    /// Used to render the actual details of the item 
    /// </summary>
    public void Render () {

        if(null == item) {
            Debug.LogWarning("Cannot render item detail. Missing ItemDataInterface item reference");
            return;
        }
        if(null != this.title) {

            this.title.text = item.GetTitle();
        }
        if(null != description) {
            
            this.description.text = item.GetDescription();
        }
        if(null != icon && null != item.GetIcon()) {
            icon.sprite = item.GetIcon();
        }
        if(null != attributes) {
            
            // render each of the attributes
            RenderAttributes();
        }

        this.rendered = true;
    }

    private IEnumerator attrCoroutine = null;

    private List<GameObject> atrributesGOList;
    private void RenderAttributes () {
        Dictionary<string, string> attributeStrings = this.item.toStringAttributes();

        if( null != attrCoroutine) {
            this.StopCoroutine(attrCoroutine);
        }
        if(null == atrributesGOList) {
            atrributesGOList = new List<GameObject>();

            int aI = 0;
            while(aI < attributeKeyValueMap.Count) {
                atrributesGOList.Add(GameObject.Instantiate(this.keyValuePrefab, attributes.transform, false));
                aI++;
            }
        }
        // Getting and then setting previously used objects
        int index = 0;
        foreach( KeyValuePair<string, string> keyLabelPair  in attributeKeyValueMap ) {
            string attrKey = keyLabelPair.Key;
            if(null == atrributesGOList[index]) {
                atrributesGOList[index] = GameObject.Instantiate(this.keyValuePrefab, attributes.transform, false);
            }
            GameObject attrRowObject = atrributesGOList[index];
            // If it has a string value we want to show it
            if(attributeStrings.ContainsKey(attrKey) ) {
                attrRowObject.SetActive(true);
                AttributeKeyValue attrRow = attrRowObject.GetComponent<AttributeKeyValue>();
                attrRow.SetKey(keyLabelPair.Value);
                attrRow.SetValue(attributeStrings[attrKey]);
            }
            else {
                attrRowObject.SetActive(false);
            }
        
             
            index++;
        }
        // This is required because we want to give the Unity UI time for the Layout Rebuild method
        // to execute. If we don't we get some weird render bugs.

        attrCoroutine = ShowAttributesCO(atrributesGOList);
        this.StartCoroutine(attrCoroutine);
	}

    //  Provided a list of GameObject's that contain the AttributeKeyValue Component we want
    // to render.
    // the delay allows the UI to deal with layout first
    private IEnumerator ShowAttributesCO (List<GameObject> atrributes ) {
        
		yield return new WaitForEndOfFrame();
        int gI = 0;
        while(gI < atrributes.Count) {
            GameObject attrObj = atrributes[gI];
            if(null == attrObj || !attrObj.activeSelf) {
                gI++;
                continue;
            }
            attrObj.GetComponent<AttributeKeyValue>().Render();
            
            gI++;
        }
        attrCoroutine = null;
        yield break;
    }
}
