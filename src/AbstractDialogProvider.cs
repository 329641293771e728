/*
 * Base dialog provider MonoBehaviour whose GetDialog and GetTitle return null unless overridden.
 */
using UnityEngine;

public abstract class AbstractDialogProvider : MonoBehaviour, DialogProviderInterface {
    public virtual Dialog GetDialog() {
        return null;
    }

    public virtual string GetTitle() {
        return null;
    }
}
