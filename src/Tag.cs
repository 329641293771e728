/*
 * Represents a tag by a trimmed lowercase name, its raw form, a display form and an integer ID
 * that can be written only once. Equality compares the normalized name together with the ID, while
 * the hash uses only the name.
 */
using System.Text.RegularExpressions;
using System;

using UnityEngine;

public class Tag : IEquatable<Tag>
{
    private int _id = -1;

    private string _name;

    private string _name_ori;

    private string _nice_name;

    public Tag(string name, int ID = -1)
    {
        this.name = name;
        this.ID = ID;
    }

    public int ID
    {
        get
        {
            return this._id;
        }
        set
        {
            // The ID can be set only while it is still -1; after that, later sets are ignored. A
            // tag constructed with -1 therefore stays assignable.
            if (this._id != -1) return;
            this._id = value;
        }
    }

    public string name
    {
        get
        {
            return this._name;
        }
        set
        {
            // Null becomes empty strings in all three fields; otherwise "  Weapon_Mount " is
            // stored as "weapon_mount" and displayed as "Weapon Mount".
            if (value == null) { this._nice_name = this._name_ori = this._name = string.Empty; return; }
            this._name_ori = value;
            this._name = value.Trim().ToLower();
            this._nice_name = NormalizeTagName(this._name);
        }
    }

    public string NiceName()
    {
        return this._nice_name;
    }

    public bool Compare(string name)
    {
        // The argument is not trimmed or lowercased, so a tag created from "Hull" matches "hull"
        // or "Hull" but not "HULL".
        return this._name == name || this._name_ori == name;
    }

    public bool Compare(Tag tag)
    {
        return this._name == tag.name && this.ID == tag.ID;
    }

    public bool Compare(int ID)
    {
        return ID == this.ID;
    }

    public static string NormalizeTagName(string str)
    {
        // Splits on runs of whitespace, underscores, hyphens, commas and dots. A leading separator
        // yields an empty first piece that stays null and joins as empty, so "_hull" becomes "
        // Hull".
        string[] words = Regex.Split(str, "[\\s_\\-\\,\\.]+");
        string[] members = new string[words.Length];
        for (int i = 0; i < words.Length; i++)
        {
            string word = words[i];
            if (string.IsNullOrEmpty(word)) { continue; }
            char[] c = word.ToCharArray();
            c[0] = char.ToUpper(c[0]);
            members[i] = new string(c);
        }

        return string.Join(" ", members);
    }

    public bool Equals(Tag other)
    {
        if (other == null) return false;
        return this.Compare(other);
    }

    public override bool Equals(System.Object obj)
    {
        if (obj == null) return false;
        Tag tag = obj as Tag;
        return tag != null && this.Compare(tag);
    }

    public override int GetHashCode()
    {
        // Hashes only the name, which stays consistent with Compare because tags that compare
        // equal have equal names.
        return this._name.GetHashCode();
    }
}
