/*
 * A catalogue asset that keeps equipment data in a list where an entry's ID picks its position.
 * Entries with an ID are inserted at that index, and those without one are appended. The
 * base-class lookups cast their argument to EquipmentData.
 */
using UnityEngine;
  using System.Collections.Generic;

[System.Serializable]
public class EquipmentDictionary : ItemDictionaryAbstract
{

    public static readonly string dictionaryType = "equipment";

    [SerializeField]
    public List<EquipmentData> items;

    public static string GetDictionaryType() {

        return EquipmentDictionary.dictionaryType;
    }

    /// <summary>
    /// Unity calls this when the asset is enabled, so items exists even for a new asset.
    /// </summary>
    void OnEnable() {

        if(items == null) {

            this.items = new List<EquipmentData>();
        }

    }

    /// <summary>
    /// Negative IDs append. Any other ID must be at most the list's count, and the insert shifts
    /// later entries up by one.
    /// </summary>
    public void add(EquipmentData item) {

        if (item.ID < 0) {

            items.Add(item);
            return;
        }

        items.Insert(item.ID, item);
    }

    public override bool CheckType<T>(T item) {

        return item is EquipmentData;
    }

    /// <summary>
    /// List.Contains and IndexOf go through the overridden Equals, so they match by type and ID
    /// rather than by reference.
    /// </summary>
    public override bool Contains(ItemDataInterface item)
    {
        return this.items.Contains ((EquipmentData) item);
    }

    public override int ItemCount()
    {
        return this.items.Count;
    }

    public override int IndexOf(ItemDataInterface item)
    {
        return this.items.IndexOf ((EquipmentData) item);
    }

    public List<EquipmentData> GetList() {

        return this.items; 
    } 

    public override void AddItem(ItemDataInterface item)
    {
        List<EquipmentData> dataItems = this.GetList();
        if(item.GetID() == -1)
        {
            dataItems.Add((EquipmentData) item);
            return;
        }

        dataItems.Insert(item.GetID(), (EquipmentData) item);
    }

    public void Remove(EquipmentData item)
    {
        this.GetList().Remove (item);
    }

    public override ItemDataInterface Find(int index)
    {
        List<EquipmentData> datas = this.GetList();

        if(index >= datas.Count) {

            return null;
        }

        return datas[index];
    }

    public override ItemDataAbstract CreateAsset()
    {
        return ItemDataAbstract.CreateInstance<EquipmentData>();
    }

}
