/*
 * The miscellany catalogue, holding MiscData in a list under type key misc. It follows the same
 * insert-at-ID and lookup rules as the other catalogues.
 */
using UnityEngine;
  using System.Collections.Generic;

[System.Serializable]
public class MiscDictionary : ItemDictionaryAbstract
{

    public static readonly string dictionaryType = "misc";

    [SerializeField]
    public List<MiscData> items;

    public static string GetDictionaryType() {

        return MiscDictionary.dictionaryType;
    }

    void OnEnable() {

        if(items == null) {

            this.items = new List<MiscData>();
        }

    }

    /// <summary>
    /// An ID equal to the count appends at the end: a list of 3 takes ID 3 but rejects ID 5.
    /// </summary>
    public void add(MiscData item) {

        if (item.ID < 0) {

            items.Add(item);
            return;
        }

        items.Insert(item.ID, item);
    }

    public override bool CheckType<T>(T item) {

        return item is MiscData;
    }

    /// <summary>
    /// Matches by type and ID through ItemDataAbstract.Equals, so a different asset with the same
    /// ID is found.
    /// </summary>
    public override bool Contains(ItemDataInterface item)
    {
        return this.items.Contains ((MiscData) item);
    }

    public override int ItemCount()
    {
        return this.items.Count;
    }

    public override int IndexOf(ItemDataInterface item)
    {
        return this.items.IndexOf ((MiscData) item);
    }

    public List<MiscData> GetList() {

        return this.items; 
    } 

    public override void AddItem(ItemDataInterface item)
    {
        List<MiscData> dataItems = this.GetList();
        if(item.GetID() == -1)
        {
            dataItems.Add((MiscData) item);
            return;
        }

        dataItems.Insert(item.GetID(), (MiscData) item);
    }

    public void Remove(MiscData item)
    {
        this.GetList().Remove (item);
    }

    /// <summary>
    /// Positions at or beyond the count give null instead of an exception.
    /// </summary>
    public override ItemDataInterface Find(int index)
    {
        List<MiscData> datas = this.GetList();

        if(index >= datas.Count) {

            return null;
        }

        return datas[index];
    }

    public override ItemDataAbstract CreateAsset()
    {
        return ItemDataAbstract.CreateInstance<MiscData>();
    }

}
