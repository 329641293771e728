using UnityEngine;

/// <summary>
/// Defines the index values for the components of a color
/// </summary>
public enum ColorValues {
    /// <summary>
    /// The red value index
    /// </summary>
    R,
    /// <summary>
    /// The green value index
    /// </summary>
    G,
    /// <summary>
    /// The blue value index
    /// </summary>
    B,
    /// <summary>
    /// The alpha value index
    /// </summary>
    A,
    /// <summary>
    /// The hue value index
    /// </summary>
    Hue,
    /// <summary>
    /// The saturation value index
    /// </summary>
    Saturation,
    /// <summary>
    /// The brightness value index.
    /// </summary>
    Value
}
