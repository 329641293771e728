/*
 * Base for catalogue assets: a title, a description and a child asset path, plus the abstract list
 * operations that each typed catalogue implements.
 */
using UnityEngine;

[System.Serializable]
public abstract class ItemDictionaryAbstract : ScriptableObject {

    public string title;

    public string description = string.Empty;

    [SerializeField]
    private string _child_asset_path = string.Empty;

    public string child_asset_path {
        get {
            return this._child_asset_path;
        }
    }

    public void SetChildAssetPath(string path) {

        this._child_asset_path = path;
    }

    public string GetChildAssetPath() {

        return this.child_asset_path;
    }

    public virtual bool CheckType<T>(T item) {

        return false;
    }

    public abstract bool Contains(ItemDataInterface item);

    public abstract int ItemCount();

    public abstract int IndexOf(ItemDataInterface item);

    public abstract ItemDataInterface Find(int index);

    /// <summary>
    /// Static methods are not overridden, so a call through this type returns null while each
    /// catalogue hides it with its own key.
    /// </summary>
    public static string GetDictionaryType() {

    	return null;
    }

    public abstract void AddItem(ItemDataInterface item);

    public abstract ItemDataAbstract CreateAsset();

}
