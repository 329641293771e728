/*
 * On first contact with a block of the player's ship, adds 500 to the level score, then hides
 * itself, stops new particles and plays its sound.
 */
using UnityEngine;

public class creditsPickup : itemPickup {
	
	public void OnTriggerEnter2D(Collider2D col) {
		
		Static_Block collision = col.gameObject.GetComponent<Static_Block>();
		if (collision != null && !this.collected && this.level.playerShip != null && collision != null){
            if (collision.parentScript != null)
                if (collision.parentScript.gameObject != null)
                    if (collision.parentScript.gameObject.name == this.level.playerShip.name){
					this.icon.SetActive(false);
					this.collected = true;
					this.level.score += 500;
					this.particles.enableEmission = false;
					this.audioCtrl.Play();
					this.gameObject.GetComponent<SpriteRenderer>().enabled = false;
				}
		}
	}	
}
