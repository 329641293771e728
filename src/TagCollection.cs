using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// A collection of Tags
/// </summary>
public class TagCollection
{

    protected List<Tag> tags;

    /// <summary>
    /// The constructor takes in the constructor takes in an array of tag names
    /// </summary>
    /// <param name="tags">string array of tag names</param>
    public TagCollection(string[] tags = null)
    {
        this.tags = new List<Tag>();
        if (null == tags) return;

        this.tags.Capacity = tags.Length;
        /// we add the tags by string and allow the add function to determine the next ID
        /// thus the tagnames are assumed to be in sorted order.  We add it this way so that
        /// the class owns and ID referencing mechanism
        for (int i = 0; i < tags.Length; i++) {
            this.Add(tags[i]);
        }
    }

    /// <summary>
    /// Gets all tags
    /// </summary>
    /// <returns></returns>
    public List<Tag> GetTags()
    {
        return this.tags;
    }

    /// <summary>
    /// Get tag list as string 
    /// </summary>
    /// <param name="nice_name"></param>
    /// <returns></returns>
    public string[] toStringArray(bool nice_name = true)
    {
        string[] nice_tags = new string[ this.tags.Count];
        for(int i = 0; i < this.tags.Count; i++)
        {
            nice_tags[i] = nice_name ? this.tags[i].NiceName() : this.tags[i].name;
        }

        return nice_tags;
    }

    /// <summary>
    /// Find Tag by name
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public Tag Find(string name)
    {
        return this.tags.Find(delegate (Tag tag) {
            return tag.Compare(name);
        });
    }

    /// <summary>
    /// Find Tag by ID
    /// </summary>
    /// <param name="ID"></param>
    /// <returns></returns>
    public Tag Find(int ID)
    {
        if(ID < 0 || ID > this.tags.Count - 1)
        {
            return null;
        }

        Tag tag = this.tags[ID];

        return tag == null ? this.tags.Find(delegate (Tag _tag)
        {
            return _tag.Compare(ID);
        }) : tag;
    }

    /// <summary>
    /// Find Tag by instance
    /// </summary>
    /// <param name="otherTag"></param>
    /// <returns></returns>
    public Tag Find(Tag otherTag)
    {
        return this.tags.Find(delegate (Tag found_tag)
        {
            return found_tag == otherTag;
        });
    }

    /// <summary>
    /// Add a new tag, the id is set based on number of tags in the data set
    /// </summary>
    /// <param name="name">The name to of the new Tag.</param>
    public Tag Add(string name)
    {
        Tag tag;
        tag = this.Find(name);

        if (null != tag)
        {
            return tag;
        }
        int _id = this.tags.Count;
        tag = new Tag(name, _id);
        this.tags.Add(tag);

        return tag;
    }

    /// <summary>
    /// Add a new tag, the id is set based on number of tags in the data set
    /// </summary>
    /// <param name="name">The name to of the new Tag.</param>
    public Tag Add(Tag item)
    {
        int indexOfTag = item.ID;

        int count = this.tags.Count;

        if (indexOfTag > count)
        {
            return this.Add(item.name);
        }
        else if (indexOfTag == -1)
        {
            item.ID = count;
            indexOfTag = item.ID;
        }

        if (indexOfTag == count)
        {
            this.tags.Add(item);
        }
        else
        {
            this.tags[indexOfTag] = item;
        }

        return item;
    }
}
