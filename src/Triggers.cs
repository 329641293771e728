/*
 * Triggers that fire a one-time effect when their object moves below a y threshold. BaseTrigger
 * finds the sysControl on the object named "level" at Start, and in Update calls runEffect once
 * position.y drops under threshold. The subclasses either open a dialog or spawn an item from the
 * level's drop lists.
 */
using UnityEngine;

public abstract class BaseTrigger : MonoBehaviour
{
    public float threshold = 1;
    public sysControl level;
    public Color markerColor;

    protected float triggerPosition;
    /// <summary>
    /// Set after the first runEffect, so each trigger instance runs its effect once.
    /// </summary>
    protected bool hasRun;

    void Start ()
    {
        this.triggerPosition = this.transform.position.y;
        this.level = GameObject.Find("level").GetComponent<sysControl>();
    }

    void Update ()
    {
        if (!this.hasRun) {
            // Compares world y directly against threshold; with the default of 1, the effect runs
            // on the first frame the object's y is below 1, such as 0.9.
            if (this.transform.position.y < this.threshold) {
                this.runEffect();
                this.hasRun = true;
            }
        }
    }

    void OnDrawGizmos ()
    {
        Gizmos.color = this.markerColor;
        // Editor-only marker: a horizontal line from 190 units left of the trigger to 100 units
        // right of it.
        Gizmos.DrawLine(
            this.transform.position - new Vector3(190f, 0f, 0f),
            this.transform.position - new Vector3(-100f, 0f, 0f)
        );
    }

    public abstract void runEffect ();
}
    
public class DialougeTrigger : BaseTrigger
{
    public bool repeatOnReplay = false;
    public string dialogTarget = "BruceIntro";

    public override void runEffect ()
    {
        Debug.Log("Dialog Triggere: " + this.dialogTarget);

        // Without repeatOnReplay, the dialog opens only if DialogManager has not marked it
        // complete; both branches call EnableAutomatic(4f) on the opened dialog.
        if (!this.repeatOnReplay) {
            if (!DialogManager.IsDialogComplete(this.dialogTarget)) {
                var d = DialogManager.OpenDialog<DialogController>(this.dialogTarget);
                d.EnableAutomatic(4f);
            }
        } else {
            var d = DialogManager.OpenDialog<DialogController>(this.dialogTarget);
            d.EnableAutomatic(4f);
        }
    }
}

/***************************
 * STATIC GRAPHIC TRIGGER 
 ***************************/
public class GraphicTrigger : MonoBehaviour
{
    
}

/***************************
 * DROP ITEM TRIGGER 
 ***************************/
public class ItemTrigger : BaseTrigger
{
    /// <summary>
    /// Note: this index refers to the index number of the rarity item, not the actual index in the dropList production
    /// you need to structure the library to be easy to remember and work with
    /// </summary>
    public int itemIndex;
    public ItemRarity rarity;

    public override void runEffect ()
    {
        // itemIndex indexes the drop array for the chosen rarity. Common and Uncommon spawn at the
        // fixed world point (0, 40, -5), Rare spawns offset from this trigger's position, and any
        // other rarity spawns nothing.
        switch (this.rarity) {
            case ItemRarity.Common:
                Instantiate(this.level.dropList.commonDrop[this.itemIndex], 
                            new Vector3(0.0f, 40.0f, -5.0f),
                            Quaternion.identity);
                break;
            case ItemRarity.Uncommon:
                Instantiate(this.level.dropList.uncommonDrop[this.itemIndex], 
                            new Vector3(0.0f, 40.0f, -5.0f),
                            Quaternion.identity);
                break;
            case ItemRarity.Rare:
                Instantiate(this.level.dropList.rareDrop[this.itemIndex], 
                            this.transform.position + new Vector3(0.0f, 40.0f, -5.0f),
                            Quaternion.identity);
                break;
        }
    }
}
