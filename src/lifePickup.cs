/*
 * Grants the level one extra life on first contact with a block of the player's ship, then hides
 * itself, stops new particles and plays its sound.
 */
using UnityEngine;

public class lifePickup : itemPickup {
	
	public void OnTriggerEnter2D(Collider2D col) {
		Static_Block collision = col.gameObject.GetComponent<Static_Block>();
		if (collision != null && !this.collected && this.level.playerShip != null && collision.parentScript != null && collision.parentScript.gameObject.name == this.level.playerShip.name){
			this.icon.SetActive(false);
			this.collected = true;
			this.level.lives++;
			this.particles.enableEmission = false;
			this.audioCtrl.Play();
			this.gameObject.GetComponent<SpriteRenderer>().enabled = false;
		}
	}	
}
