using UnityEngine;

/// <summary>
/// An interface for a bidirectional map.  Simply implements the basic map functionality twice in reverse to create a two-way map.
/// Useful for keeping an int and a string tied to each other, or keeping track of strings that are tied together.
/// </summary>
/// <typeparam name="TLeft"></typeparam>
/// <typeparam name="TRight"></typeparam>
interface IBidirectional <TLeft, TRight>
{
    /// <summary>
    /// Add the two objects to be tied together in the map
    /// </summary>
    /// <param name="key">The object to be mapped from.  Will update if key already exists.</param>
    /// <param name="value">The object to be mapped to.</param>
    void Add(TLeft key, TRight value);

    /// <summary>
    /// Clears the entire map
    /// </summary>
    void Clear();

    /// <summary>
    /// Removes from the map given that the key exists.  This requires the left key to remove.
    /// </summary>
    /// <param name="k"></param>
    void Remove(TLeft k);

    /// <summary>
    /// Removes from the map given that the key exists.  This requires the right key to remove.
    /// </summary>
    /// <param name="k"></param>
    void Remove(TRight k);

    /// <summary>
    /// Gets the value stored from a given key.
    /// </summary>
    /// <param name="leftKey">The key value of the object associated with the desired value</param>
    /// <param name="value">The value return</param>
    /// <returns>True if the key exists.  False if there is no value found</returns>
    bool TryGetValue(TLeft leftKey, out TRight value);

    /// <summary>
    /// Gets the value stored from a given key.
    /// </summary>
    /// <param name="rightKey">The key value of the object associated with the desired value</param>
    /// <param name="value">The value return</param>
    /// <returns>True if the key exists.  False if there is no value found</returns>
    bool TryGetValue(TRight rightKey, out TLeft value);
}
