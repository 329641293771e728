/*
 * Shows the heavy-weapon panel whenever at least one registered weapon is still queued. Weapons
 * enter through registerWeapon and are cleared by resetWeapons. Update drops the front weapon once
 * its object is destroyed or inactive, at most one weapon per frame, and keeps currentCharges no
 * higher than the queue length.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BombPanel : MonoBehaviour {
    public Text counter;
    public GameObject backingA;
    public GameObject backingB;
    public GameObject image;
    public GameObject highlight;
    public Queue<Static_Block> weaponList;
    public int currentCharges;
    private float barWidth;
    private RectTransform barRect;

    private void Start() {
        // registerWeapon and resetWeapons both use this queue, so neither may be called before
        // Start has run.
        weaponList = new Queue<Static_Block>();
    }

    /**
     * This function takes a reference to a heavy weapon and registers it with the HUD Bomb Panel.
     */
    public void registerWeapon(Static_Block inputWeapon) {
        weaponList.Enqueue(inputWeapon);
        currentCharges++;
    }

    /**
     * This method is called when a (player) ship is initialized and all weapon lists are to be cleared.
     */
    public void resetWeapons() {
        weaponList.Clear();
        currentCharges = 0;
    }

    /**
     * This is called each update pass and checks to see if the bomb panel should be displayed. If the weapon
     * at the front of the queue is destroyed or inactive, it is dequeued.
     */
    private void Update() {
        // Charges only ever go down here. If three weapons were registered and one has since been
        // dequeued, the count drops from 3 to 2.
        if (weaponList.Count < currentCharges) {
            currentCharges = weaponList.Count;
        }
        if (weaponList.Count < 1) {
            backingA.SetActive(false);
            backingB.SetActive(false);
            image.SetActive(false);
            counter.gameObject.SetActive(false);
        } else {
            backingA.SetActive(true);
            backingB.SetActive(true);
            image.SetActive(true);
            counter.gameObject.SetActive(true);
            Static_Block currentWeapon = weaponList.Peek();
            // The Unity null check on the weapon catches destroyed weapons, activeInHierarchy
            // inactive ones. Only the front is checked, so a dead weapon further back stays
            // counted until it reaches the front.
            if (!currentWeapon || !currentWeapon.gameObject.activeInHierarchy) {
                weaponList.Dequeue(); //Keep stuff on track...
            }
        }
    }
}
