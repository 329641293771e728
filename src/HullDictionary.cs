/*
 * The hull catalogue, a list asset of HullData under type key hull; giftFile reads positions in it
 * from the design file's hull layer.
 */
using UnityEngine;
  using System.Collections.Generic;

[System.Serializable]
public class HullDictionary : ItemDictionaryAbstract
{

    public static readonly string dictionaryType = "hull";

    [SerializeField]
    public List<HullData> items;

    public static string GetDictionaryType() {

        return HullDictionary.dictionaryType;
    }

    /// <summary>
    /// Creates the list when Unity enables a fresh asset whose list was never serialized.
    /// </summary>
    void OnEnable() {

        if(items == null) {

            this.items = new List<HullData>();
        }

    }

    public void add(HullData item) {

        if (item.ID < 0) {

            items.Add(item);
            return;
        }

        items.Insert(item.ID, item);
    }


    public override bool CheckType<T>(T item) {

        return item is HullData;
    }

    public override bool Contains(ItemDataInterface item)
    {
        return this.items.Contains ((HullData) item);
    }

    public override int ItemCount()
    {
        return this.items.Count;
    }

    public override int IndexOf(ItemDataInterface item)
    {
        return this.items.IndexOf ((HullData) item);
    }

    public List<HullData> GetList() {

        return this.items; 
    } 

    /// <summary>
    /// Only an ID of exactly -1 appends. Any other ID goes to Insert, which throws unless it lies
    /// between 0 and the count.
    /// </summary>
    public override void AddItem(ItemDataInterface item)
    {
        List<HullData> dataItems = this.GetList();
        if(item.GetID() == -1)
        {
            dataItems.Add((HullData) item);
            return;
        }

        dataItems.Insert(item.GetID(), (HullData) item);
    }

    public void Remove(HullData item)
    {
        this.GetList().Remove (item);
    }

    /// <summary>
    /// Indexes by position, and an index at or past the count gives null; on a list of 3, Find(3)
    /// returns null.
    /// </summary>
    public override ItemDataInterface Find(int index)
    {
        List<HullData> datas = this.GetList();

        if(index >= datas.Count) {

            return null;
        }

        return datas[index];
    }

    public override ItemDataAbstract CreateAsset()
    {
        return ItemDataAbstract.CreateInstance<HullData>();
    }

}
