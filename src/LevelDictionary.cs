/*
 * The level catalogue: LevelData kept in a list whose positions follow IDs, under type key level.
 */
using UnityEngine;
  using System.Collections.Generic;

[System.Serializable]
public class LevelDictionary : ItemDictionaryAbstract
{

    public static readonly string dictionaryType = "level";

    [SerializeField]
    public List<LevelData> items;

    public static string GetDictionaryType() {

        return LevelDictionary.dictionaryType;
    }

    void OnEnable() {

        if(items == null) {

            this.items = new List<LevelData>();
        }

    }

    /// <summary>
    /// Inserting at the ID means lower IDs must be added first, or the insert throws once an ID
    /// exceeds the count: an empty list accepts ID 0 but not ID 2.
    /// </summary>
    public void add(LevelData item) {

        if (item.ID < 0) {

            items.Add(item);
            return;
        }

        items.Insert(item.ID, item);
    }

    public override bool CheckType<T>(T item) {

        return item is LevelData;
    }

    public override bool Contains(ItemDataInterface item)
    {
        return this.items.Contains ((LevelData) item);
    }

    public override int ItemCount()
    {
        return this.items.Count;
    }

    /// <summary>
    /// Casts to LevelData first, so passing another data type throws InvalidCastException.
    /// </summary>
    public override int IndexOf(ItemDataInterface item)
    {
        return this.items.IndexOf ((LevelData) item);
    }

    public List<LevelData> GetList() {

        return this.items; 
    } 

    public override void AddItem(ItemDataInterface item)
    {
        List<LevelData> dataItems = this.GetList();
        if(item.GetID() == -1)
        {
            dataItems.Add((LevelData) item);
            return;
        }

        dataItems.Insert(item.GetID(), (LevelData) item);
    }

    public void Remove(LevelData item)
    {
        this.GetList().Remove (item);
    }

    /// <summary>
    /// Returns the entry at that position, not the one whose ID equals index; the two agree when
    /// entries were added with IDs 0, 1, 2 in turn.
    /// </summary>
    public override ItemDataInterface Find(int index)
    {
        List<LevelData> datas = this.GetList();

        if(index >= datas.Count) {

            return null;
        }

        return datas[index];
    }

    /// <summary>
    /// Makes a new LevelData instance through ScriptableObject.CreateInstance.
    /// </summary>
    public override ItemDataAbstract CreateAsset()
    {
        return ItemDataAbstract.CreateInstance<LevelData>();
    }

}
