/*
 * The projectile catalogue: ProjectileData in a list whose order follows IDs, under type key
 * projectile.
 */
using UnityEngine;
  using System.Collections.Generic;

[System.Serializable]
public class ProjectileDictionary : ItemDictionaryAbstract
{

    public static readonly string dictionaryType = "projectile";

    [SerializeField]
    public List<ProjectileData> items;

    public static string GetDictionaryType() {

        return ProjectileDictionary.dictionaryType;
    }

    /// <summary>
    /// Keeps the list from being null when a newly created asset is enabled.
    /// </summary>
    void OnEnable() {

        if(items == null) {

            this.items = new List<ProjectileData>();
        }

    }

    /// <summary>
    /// Negative IDs are appended. Other IDs insert at that index, moving every later entry back by
    /// one.
    /// </summary>
    public void add(ProjectileData item) {

        if (item.ID < 0) {

            items.Add(item);
            return;
        }

        items.Insert(item.ID, item);
    }

    public override bool CheckType<T>(T item) {

        return item is ProjectileData;
    }

    public override bool Contains(ItemDataInterface item)
    {
        return this.items.Contains ((ProjectileData) item);
    }

    public override int ItemCount()
    {
        return this.items.Count;
    }

    public override int IndexOf(ItemDataInterface item)
    {
        return this.items.IndexOf ((ProjectileData) item);
    }

    public List<ProjectileData> GetList() {

        return this.items; 
    } 

    /// <summary>
    /// IDs other than -1 must lie between 0 and the count, or Insert throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public override void AddItem(ItemDataInterface item)
    {
        List<ProjectileData> dataItems = this.GetList();
        if(item.GetID() == -1)
        {
            dataItems.Add((ProjectileData) item);
            return;
        }

        dataItems.Insert(item.GetID(), (ProjectileData) item);
    }

    public void Remove(ProjectileData item)
    {
        this.GetList().Remove (item);
    }

    public override ItemDataInterface Find(int index)
    {
        List<ProjectileData> datas = this.GetList();

        if(index >= datas.Count) {

            return null;
        }

        return datas[index];
    }

    /// <summary>
    /// New instances come from ScriptableObject.CreateInstance, which Unity requires for
    /// ScriptableObject types instead of new.
    /// </summary>
    public override ItemDataAbstract CreateAsset()
    {
        return ItemDataAbstract.CreateInstance<ProjectileData>();
    }

}
