using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// All-in-one object that can be used to look up
/// items based on tag or tags for a given item
/// </summary>
public class TagItemMap
{
    public TagCollection tags;

    private Dictionary<Tag, List<ItemDataInterface>> tagMap = new Dictionary<Tag, List<ItemDataInterface>>();

    private Dictionary<string, List<Tag>> itemMap = new Dictionary<string, List<Tag>>();

    public TagItemMap(string[] tags)
    {
        this.tags = new TagCollection(tags);
    }

    public TagItemMap(TagCollection tags)
    {
        this.tags = tags;
    }

    /// <summary>
    /// Get all items
    /// </summary>
    /// <param name="tagName"></param>
    /// <returns></returns>
    public List<ItemDataInterface> GetItems(string tagName)
    {
        Tag tag = this.tags.Find(tagName);
        if (null == tag)
        {
            throw new System.ArgumentNullException(string.Format("Tag not found : {0}", tagName));
        }

        return this.GetItems(tag);
    }

    /// <summary>
    /// Get all items with this exact tag, if the tag items does not exist
    /// this function will create a new list that can be added to using push()
    /// </summary>
    /// <param name="tag"></param>
    /// <returns></returns>
    public List<ItemDataInterface> GetItems(Tag tag)
    {
        // check the Dict for the list but do
        // not add it user can decide what to
        // do with that
        this.tagMap.TryGetValue(tag, out List<ItemDataInterface> list);

        // list does not exist so we can create one for the session
        if (null == list)
        {
            list = new List<ItemDataInterface>();
            this.tagMap.Add(tag, list);
        }

        return list;
    }

    /// <summary>
    /// Get all Tags for a given item, if no tags exists we can create a new list
    /// you can manipulate using any list method and persist it to the item using pushTag
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    public List<Tag> GetTags(ItemDataInterface item)
    {
        string hashCodeKey = item.GetStaticHashCode();
        // check the Dict for the list but do
        // not add it user can decide what to
        // do with that
        this.itemMap.TryGetValue(hashCodeKey, out List<Tag> list);

        // list does not exist so we can create one for the session
        if (null == list)
        {
            list = new List<Tag>();
            this.itemMap.Add(hashCodeKey, list);
        }

        return list;
    }

    /// <summary>
    /// Add a tag to an item.  You must create the tag using the TagData.data string array
    /// </summary>
    /// <param name="item">item to have tag </param>
    /// <param name="tag">the tagObject to be added to the item</param>
    public void Add(ItemDataInterface item, Tag tag)
    {
        this.Add(tag, item);
    }

    /// <summary>
    /// This method allows you to push a tag to an item with the string name alone, we do
    /// not use reference to the tag object and this MUST match the tag that is created in the
    /// TagData.data string array
    /// </summary>
    /// <param name="tagName">the name of the tag as defined in the TagData.data</param>
    /// <param name="item"></param>
    public void Add(string tagName, ItemDataInterface item)
    {
        Tag tag = this.tags.Find(tagName);
        if (null == tag)
        {
            return;
        }
        this.Add(tag, item);
    }

    /// <summary>
    /// Add a tag to an itemd
    /// </summary>
    /// <param name="tag">the tag object to add to the item</param>
    /// <param name="item">the item object we want to associate with the tag</param>
    public void Add(Tag tag, ItemDataInterface item)
    {
        this.AddTagToItem(tag, item);
        this.AddItemToTag(item, tag);
    }

    /// <summary>
    /// Add a Tag to a item
    /// </summary>
    /// <param name="tag"></param>
    /// <param name="item"></param>
    private void AddTagToItem(Tag tag, ItemDataInterface item)
    {
        List<ItemDataInterface> push = this.GetItems(tag);

        // Do not add if exist
        ItemDataInterface found = push.Find(delegate (ItemDataInterface i) {
            return (i.GetID() == item.GetID() && item.GetItemType() == i.GetItemType());
        });

        if (null == found)
        {
            push.Add(item);
        }
    }
    
    /// <summary>
    /// Add an item to a tag
    /// </summary>
    /// <param name="item"></param>
    /// <param name="tag"></param>
    private void AddItemToTag(ItemDataInterface item, Tag tag)
    {
        List<Tag> push = this.GetTags(item);

        if (!push.Contains(tag))
        {
            push.Add(tag);
        }
    }
}
