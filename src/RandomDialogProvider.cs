/*
 * Provider that returns a randomly chosen entry from its serialized dialog list, along with a
 * fixed title.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class RandomDialogProvider : AbstractDialogProvider {
    public List<Dialog> dialogs = new List<Dialog>();
    public string title = "RANDOM DIALOG";

    public override Dialog GetDialog() {
        if (dialogs.Count == 0) {
            return null;
        }
        // The integer overload of Range excludes its maximum, so with 3 dialogs the index is 0, 1
        // or 2.
        int rando = UnityEngine.Random.Range(0, dialogs.Count);
        return dialogs[rando];
    }

    public override string GetTitle() {
        return title;
    }

}
