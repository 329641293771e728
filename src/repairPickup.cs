/*
 * On first contact with a block of the player's ship, asks the ship's parent script to repair it,
 * then hides itself, stops new particles and plays its sound.
 */
using UnityEngine;

public class repairPickup : itemPickup {
	
	public void OnTriggerEnter2D(Collider2D col) {
		Static_Block collision = col.gameObject.GetComponent<Static_Block>();
		if (collision != null && !this.collected && collision.parentScript != null && this.level.playerShip != null)
			if (collision.parentScript.gameObject.name == this.level.playerShip.name){
				collision.parentScript.repairShip();
				this.icon.SetActive(false);
				this.collected = true;
				this.particles.enableEmission = false;
				this.audioCtrl.Play();
				this.gameObject.GetComponent<SpriteRenderer>().enabled = false;
			}
	}	
}
