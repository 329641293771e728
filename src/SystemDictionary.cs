/*
 * The system catalogue, a list of SystemData whose positions giftFile reads from the design file's
 * system layer.
 */
using UnityEngine;
  using System.Collections.Generic;

[System.Serializable]
public class SystemDictionary : ItemDictionaryAbstract
{

    public static readonly string dictionaryType = "system";

    [SerializeField]
    public List<SystemData> items;

    public static string GetDictionaryType() {

        return SystemDictionary.dictionaryType;
    }

    /// <summary>
    /// Unity runs this on load and on creation; a list that already holds serialized entries is
    /// left as it is.
    /// </summary>
    void OnEnable() {

        if(items == null) {

            this.items = new List<SystemData>();
        }

    }

    /// <summary>
    /// Position follows ID: adding IDs 0, 1 and 2 in order puts each at its own index, while adding
    /// ID 2 to an empty list throws.
    /// </summary>
    public void add(SystemData item) {

        if (item.ID < 0) {

            items.Add(item);
            return;
        }

        items.Insert(item.ID, item);
    }

    public override bool CheckType<T>(T item) {

        return item is SystemData;
    }

    /// <summary>
    /// Because of the cast to SystemData, other data types throw here rather than returning false.
    /// </summary>
    public override bool Contains(ItemDataInterface item)
    {
        return this.items.Contains ((SystemData) item);
    }

    public override int ItemCount()
    {
        return this.items.Count;
    }

    public override int IndexOf(ItemDataInterface item)
    {
        return this.items.IndexOf ((SystemData) item);
    }

    public List<SystemData> GetList() {

        return this.items; 
    } 

    public override void AddItem(ItemDataInterface item)
    {
        List<SystemData> dataItems = this.GetList();
        if(item.GetID() == -1)
        {
            dataItems.Add((SystemData) item);
            return;
        }

        dataItems.Insert(item.GetID(), (SystemData) item);
    }

    public void Remove(SystemData item)
    {
        this.GetList().Remove (item);
    }

    /// <summary>
    /// Returns the entry at position index, or null when index is not below the count.
    /// </summary>
    public override ItemDataInterface Find(int index)
    {
        List<SystemData> datas = this.GetList();

        if(index >= datas.Count) {

            return null;
        }

        return datas[index];
    }

    public override ItemDataAbstract CreateAsset()
    {
        return ItemDataAbstract.CreateInstance<SystemData>();
    }

}
