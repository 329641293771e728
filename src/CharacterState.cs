/*
 * Character expressions numbered from zero, Neutral 0 through Silhouette 7.
 */
using UnityEngine;

public enum CharacterState
{
    Neutral,
    Angry,
    Excited,
    Happy,
    Sad,
    Smug,
    Flustered,
    Silhouette
}
