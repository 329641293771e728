/*
 * Base for all item data assets, holding title, price, sale and purchase switches, icon and
 * slash-separated tags. Identity is the pair of item type key and ID. CompareItem, both Equals
 * overloads and GetHashCode all use that pair, so two assets with the same type key and ID count
 * as the same item. Subclasses override GetItemType to pick the key and toStringAttributes to add
 * their fields.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
public abstract class ItemDataAbstract : ScriptableObject, ItemDataInterface, IEquatable<ItemDataInterface> 
{
    /// <summary>
    /// -1 means no ID; a catalogue's AddItem appends such entries instead of inserting them at a
    /// position.
    /// </summary>
    public int ID = -1;
    public string title = string.Empty;
    public ItemRarity rarity;
    public string description = string.Empty;
    public Sprite icon;
    public float price;
    public bool enabled = true;
    public bool sellable = true;
    public bool purchase_multiple = true;
    public string tags = string.Empty;

    /// <summary>
    /// Cache for ParseTags. It is filled on the first call and never cleared, so later changes to
    /// tags are not seen.
    /// </summary>
    private string[] _tags_parsed;
    
    protected ItemDataAbstract() { }

    public virtual bool IsSellable()
    {
        return this.sellable;
    }

    public virtual bool CanPurchaseMultiple()
    {
        return this.purchase_multiple;
    }

    public virtual int GetID() 
    {
        return this.ID;
    }

    public virtual string GetTitle() 
    {
        return this.title;
    }

    public virtual ItemRarity GetRarity()
    {
        return this.rarity;
    }

    public virtual string GetDescription() {

        return this.description;
    }

    public virtual bool IsEnabled() {

        return this.enabled;
    }

    public virtual float GetPrice() {

        return this.price;
    }

    public virtual Sprite GetIcon() {

        return this.icon;
    }

    public virtual void SetIcon(Sprite set) {
        this.icon = set;
    }

    public virtual bool HasIcon() {

        return null != this.icon;
    }

    /// <summary>
    /// Splits tags on slashes, then trims and lowercases each part: "Heavy / Armor" gives heavy and
    /// armor.
    /// </summary>
    public virtual string[] ParseTags() {

        if (this._tags_parsed != null)
        {
            return this._tags_parsed;
        }

        string seperator = "/";
        string[] parsed = this.tags.Split(seperator.ToCharArray());

        int parsedLength = parsed.Length;
        if (parsedLength == 0)
        {
            return this._tags_parsed = new string[0];
        }

        this._tags_parsed = new string[parsedLength];
        for (int i = 0; i < parsedLength; i++)
        {
            this._tags_parsed[i] = parsed[i].Trim().ToLower();
        }

        return this._tags_parsed;
    }

    public virtual string GetTags() {

        return this.tags;
    }

    /// <summary>
    /// Builds display text keyed by field name, with booleans written as 1 or 0. Overrides add
    /// their own keys after calling this.
    /// </summary>
    public virtual Dictionary<string, string> toStringAttributes() {

        Dictionary<string, string> stringAttributes = new Dictionary<string, string>();
        stringAttributes.Add("ID", this.GetID().ToString());
        stringAttributes.Add("title", this.GetTitle());
        stringAttributes.Add("description", this.GetDescription());
        stringAttributes.Add("enabled", this.IsEnabled()?"1":"0");
        stringAttributes.Add("sellable", this.IsSellable()?"1":"0");

        return stringAttributes;
    }

    /// <summary>
    /// unique key for seralized stamdard
    /// </summary>
    /// <returns>The item type.</returns>
    public virtual string GetItemType() 
    {
        return "generic";
    }

    /// <summary>
    /// This Objects Hashcoded identifier based on its type and ID
    /// </summary>
    public string GetStaticHashCode() {

        // Joins the type key's string hash and the ID as text: a hash of 123 and ID 7 give "1237".
        return GetItemType().GetHashCode().ToString() + this.GetID().ToString();
    }

    /// <summary>
    /// Matches on ID and type key only, so two distinct assets with equal pairs compare equal.
    /// </summary>
    public bool CompareItem(ItemDataInterface item) {

        return item.GetID() == this.GetID() && item.GetItemType() == this.GetItemType();
    }

    public bool Equals(ItemDataInterface other)
    {
        return CompareItem(other);
    }

    public override bool Equals (object obj)
    {
        if (!(obj is ItemDataInterface)) {
            return false;
        }

        return CompareItem(obj as ItemDataInterface);
    }
        
    /// <summary>
    /// Hashes the same pair that Equals compares, which keeps the two consistent. It starts from
    /// 269*47 = 12643, adds the type key's hash, multiplies by 47 and adds the ID's hash, letting
    /// overflow wrap.
    /// </summary>
    public override int GetHashCode()
    {
        unchecked
        {
            int hash = 269;
            hash = (hash * 47) + GetItemType().GetHashCode();
            hash = (hash * 47) + GetID().GetHashCode();
            return hash;
        }
    }

}
