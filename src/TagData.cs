using UnityEngine;

/// <summary>
/// Wrapper class to work with Tags as the traditional array of strings,
/// instead one should extend a later with this class as a baase that
/// has string names and some type of string[] format;
/// </summary>
public static class TagData
{

    public readonly static string[] data = { "Hull", "Wing", "System", "Decoration", "Equipment" };

    public static TagItemMap CreateTagMap(ItemDictionaryAbstract[] dictionaries)
    {
        TagItemMap map = new TagItemMap(data);
        if (null != dictionaries)
        {
            return MapItemTags(dictionaries, map);
        }

        return map;
    }

    private static TagItemMap MapItemTags(ItemDictionaryAbstract[] dictionaries, TagItemMap map)
    {
        for (int i = 0; i < dictionaries.Length; i++)
        {
            MapItemDictionaryToTags(dictionaries[i], map);
        }
        return map;
    }

    private static void MapItemDictionaryToTags(
        ItemDictionaryAbstract dictionary, 
        TagItemMap map)
    {
        int total_items = dictionary.ItemCount();

        for (int i = 0; i < total_items; i++)
        {
            ItemDataInterface item = dictionary.Find(i);

            string[] tags = item.ParseTags();

            if (null == tags || tags.Length == 0)
            {
                continue;
            }

            PushItemTagToMap(tags, item, map);
        }
    }

    private static void PushItemTagToMap(string[] tags, ItemDataInterface item, TagItemMap map)
    {
        for (int i = 0; i < tags.Length; i++)
        {
            if (string.IsNullOrEmpty(tags[i]))
            {
                continue;
            }

            map.Add(tags[i], item);
        }
    }
}
