/*
 * A single shared factory that builds runtime items from item data and converts item data to and
 * from a delimited save string. On construction it registers six default providers, loads every
 * ItemDictionaryAbstract asset under the Resources path "ItemDictionary", and builds a tag map
 * from them. Create asks the providers in registration order and attaches an icon sprite taken
 * from the scene object named BlockLib. Serialize and Deserialize locate items through the loaded
 * dictionaries by title, index and ID.
 */
using System.Collections.Generic;

using UnityEngine;

public sealed class ItemFactory
{
    /// <summary>
    /// Created when the class is first used, so the resource load in the constructor runs at that
    /// moment; Instance returns this object.
    /// </summary>
    private static readonly ItemFactory _instance = new ItemFactory();

    /// <summary>
    /// Create consults providers in insertion order, so a provider added later is asked only after
    /// the defaults.
    /// </summary>
    private List<ItemProviderInterface> providers;

    private ItemDictionaryAbstract[] _dictionaries;

    private TagItemMap _tagMap;

    public ItemFactory()
    {
        this.providers = new List<ItemProviderInterface>();
        // Providers are registered first; CreateTagMap reads the dictionaries, so it has to run
        // after the load on the next line.
        this.DefaultProviders();

        // attemp to load dictionaries
        this._dictionaries = Resources.LoadAll<ItemDictionaryAbstract>("ItemDictionary");
        this._tagMap = TagData.CreateTagMap(this._dictionaries);

        Debug.Log("[ITEMFACTORY] instantiated");
    }

    public static ItemFactory Instance
    {
        get
        {
            return ItemFactory._instance;
        }
    }

    public ItemDictionaryAbstract[] dictionaries
    {
        get
        {
            return this._dictionaries;
        }
    }

    public TagItemMap tagMap
    {
        get
        {
            return this._tagMap;
        }
    }

    public void AddProvider(ItemProviderInterface provider)
    {
        this.providers.Add(provider);
    }

    /// <summary>
    /// Matches the exact runtime type only, so a dictionary that is a subclass of T is not
    /// returned; gives null when nothing matches.
    /// </summary>
    public ItemDictionaryAbstract FindDictionary<T>()
    {
        System.Type type = typeof(T);
        for (int i = 0; i < this._dictionaries.Length; i++)
        {
            ItemDictionaryAbstract dict = this._dictionaries[i];
            if (type == dict.GetType())
            {
                return dict;
            }
        }

        return null;
    }

    public ItemAbstract Create(ItemDataInterface item_data)
    {
        ItemAbstract item = null;

        // BlockLib is looked up on every call and is optional; it only affects which icon the item
        // gets.
        GameObject go = GameObject.Find("BlockLib");
        Sprite sprite = null;
        blockLib blocklib = null;
        
        if (null != go)
        {
            blocklib = go.GetComponent<blockLib>();
        }

        foreach (ItemProviderInterface provider in this.providers)
        {
            if (!provider.CanProvide(item_data))
            {
                continue;
            }

            item = provider.Create(item_data);

            if (blocklib != null)
            {
                // The item type string picks which blocklib array the item ID indexes; for example
                // an equipment item with ID 3 uses WeaponBlocks[3] when that array has at least
                // four entries and slot 3 is set. Any other type string leaves sprite null.
                switch (item.data.GetItemType())
                {
                    case "hull":
                        if (item.GetID() < blocklib.HullBlocks.Length && blocklib.HullBlocks[item.GetID()] != null)
                            sprite = blocklib.HullBlocks[item.GetID()].GetComponent<SpriteRenderer>().sprite;
                        break;
                    case "system":
                        if(item.GetID() < blocklib.SystemBlocks.Length && blocklib.SystemBlocks[item.GetID()] != null)
                            sprite = blocklib.SystemBlocks[item.GetID()].GetComponent<SpriteRenderer>().sprite;
                        break;
                    case "equipment":
                        if (item.GetID() < blocklib.WeaponBlocks.Length && blocklib.WeaponBlocks[item.GetID()] != null)
                            sprite = blocklib.WeaponBlocks[item.GetID()].GetComponent<SpriteRenderer>().sprite;
                        break;
                }

                // SetIcon runs even when no sprite was found, in which case it receives null.
                item.data.SetIcon(sprite);

                return item;
            }
        }

        // Reached when no provider matched, giving null, or when BlockLib is absent, in which case
        // the item from the last matching provider is returned without an icon.
        return item;
    }

    /// <summary>
    /// Uses the same CheckType test as Serialize, so true here means Serialize will find a
    /// dictionary.
    /// </summary>
    public bool CanSerialize(ItemDataAbstract item)
    {
        foreach (ItemDictionaryAbstract dict in this._dictionaries)
        {
            if (dict.CheckType<ItemDataAbstract>(item))
            {
                return true;
            }
        }

        return false;
    }

    /**
     * Serializes an item into a single string for saving.
     * The fields are joined by the delimiter:
     *    [0] title of the dictionary that holds the item
     *    [1] index of the item in that dictionary
     *    [2] ID of the item
     *    [3] item title
     *    [4] type name of the item's data object
     *
     * Deserialize reads the same format back.
     */
    public string Serialize(ItemDataAbstract item, string delim = "|")
    {
        // The first dictionary whose CheckType accepts the item supplies the title and index
        // written into the string.
        foreach (ItemDictionaryAbstract dict in this._dictionaries)
        {
            if (dict.CheckType<ItemDataAbstract>(item))
            {
                string[] bits = new string[] {
                    dict.title,
                    dict.IndexOf(item).ToString(),
                    item.GetID().ToString(),
                    item.title,
                    item.GetType().ToString() };
                
                // For example, an item with ID 7 and title Plate at index 2 of a dictionary titled
                // Hulls gives "Hulls|2|7|Plate|HullData". Deserialize splits on the delimiter, so
                // titles must not contain it if the fields are to read back in place.
                return string.Join(delim, bits);
            }
        }

        return null;
    }

    public ItemDataAbstract Deserialize(string serial, string delim = "|")
    {
        ItemDictionaryAbstract[] dictionaries = this._dictionaries;

        // Only the first character of delim is used for splitting; an input with fewer than five
        // fields throws IndexOutOfRangeException on the reads below.
        string[] bits = serial.Split(delim[0]);

        string dictionary_title = bits[0];
        string item_title = bits[3];
        string dataType = bits[4];

        int index;
        // A field that fails to parse leaves 0, so index and id fall back to 0 instead of raising
        // an error.
        System.Int32.TryParse(bits[1], out index);

        int id;
        System.Int32.TryParse(bits[2], out id);

        // Several dictionaries may share a title; when a check fails, the mismatch is logged and
        // the search moves on to the next dictionary with that title.
        for (int j = 0; j < dictionaries.Length; j++)
        {
            ItemDictionaryAbstract dictionary = dictionaries[j];
            if (dictionary.title != dictionary_title)
            {
                continue;
            }

            // The stored ID and the runtime type name must both equal the saved values, so an
            // entry that no longer matches the save is rejected rather than returned.
            ItemDataInterface item = dictionary.Find(index);
            if (item.GetID() != id)
            {
                Debug.LogError(string.Format(
                                "Cannot deserialize {0} ID miss match {1} != {2}",
                                item.GetTitle(),
                                item.GetID(),
                                id));
            }

            else if (item.GetType().ToString() != dataType)
            {
                Debug.LogError(string.Format(
                    "Cannot deserialize {0} type miss match {1} != {2}",
                    item.GetTitle(),
                    item.GetType().ToString(),
                    dataType));
            }
            else
            {
                return (ItemDataAbstract)item;
            }
        }

        // Null when no dictionary title matched or when every match failed a check.
        return null;
    }

    /// <summary>
    /// Six providers, each matching one exact data type, so at most one of them applies to a given
    /// data object.
    /// </summary>
    private void DefaultProviders()
    {
        this.AddProvider(new HullProvider());
        this.AddProvider(new SystemProvider());
        this.AddProvider(new EquipmentProvider());
        this.AddProvider(new ProjectileProvider());
        this.AddProvider(new LevelProvider());
        this.AddProvider(new MiscProvider());
    }
}
