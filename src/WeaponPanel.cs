/*
 * Shows a charge bar for the weapon at the front of a queue, scaling the bar's width by its energy
 * over its energy cost each frame. When the front weapon is destroyed or inactive it is dequeued,
 * and the next frame shows the following one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WeaponPanel : MonoBehaviour {
	
	public float percentage;
	public float fireThreshold;


	public GameObject bar, backing, image;
	public Queue<Static_Block> weaponList;

	float barWidth;
	RectTransform barRect;
	

	// Use this for initialization
	void Start () {
		barRect = bar.GetComponent<RectTransform> ();
		barWidth = barRect.rect.width;
		weaponList = new Queue<Static_Block>();
	}

	public void registerWeapon(Static_Block inputWeapon) {
		weaponList.Enqueue(inputWeapon);
	}

	public void resetWeapons() {
		weaponList.Clear();
	}
	// Update is called once per frame
	void Update () {

		// With no registered weapons only the backing stays visible.
		if (weaponList.Count < 1) {

			backing.SetActive(true);
			image.SetActive(false);
			bar.SetActive(false);
			return;
		}

		backing.SetActive(true);
		image.SetActive(true);
		bar.SetActive(true);

		Static_Block curr = weaponList.Peek();
	


		if (curr && curr.gameObject.activeInHierarchy) {



			// With no energy info the bar keeps the previous percentage.
			if (curr.energyInfo != null)
				percentage = curr.energy / curr.energyInfo.energyCost;
			
			bar.transform.localScale = new Vector3(percentage, 1.0f, 1.0f);
		} else
			weaponList.Dequeue();

	}
}
