/*
 * Gives the player's ship one bomb through its parent script on first contact. It then hides the
 * icon and sprite, stops new particles and plays the pickup sound.
 */
using UnityEngine;

public class bombPickup : itemPickup {
	
	public void OnTriggerEnter2D(Collider2D col) {
		
		Static_Block collision = col.gameObject.GetComponent<Static_Block>();
		if (collision != null && !this.collected && this.level.playerShip != null && collision.parentScript != null){
			if (collision.parentScript.gameObject != null)
				if (collision.parentScript.gameObject.name == this.level.playerShip.name){
					collision.parentScript.addBomb();
					this.icon.SetActive(false);
					this.collected = true;
					this.particles.enableEmission = false;
					this.audioCtrl.Play();
					this.gameObject.GetComponent<SpriteRenderer>().enabled = false;
				}
		}
	}	
}
