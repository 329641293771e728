/*
 * Base for collectible pickups. It finds the level's sysControl and drifts downward in a
 * side-to-side sway, homing in on the player ship when within its collection distance. It
 * deactivates itself once far enough down.
 */
using UnityEngine;

public class itemPickup : MonoBehaviour {
	
	public sysControl level;
	protected float driftCounter;
	protected AudioSource audioCtrl;
	protected ParticleSystem particles;
	protected GameObject icon;
	protected bool collected;
	
	private void Start() {
		this.level = GameObject.Find("level").GetComponent<sysControl>();
		this.audioCtrl = GetComponent<AudioSource>();
		this.particles = GetComponent<ParticleSystem>();
		this.icon = transform.GetChild(0).gameObject;
	}
	
	private void Update() {
		if (this.level.playerShip != null && Vector2.Distance(transform.position, this.level.playerShip.transform.position) <= this.level.playerShip.GetComponent<shipFrame>().collectionDistance && this.collected != true) {
			transform.position = Vector2.MoveTowards(transform.position, this.level.playerShip.transform.position, Time.deltaTime*5);
		}
		else{
			this.driftCounter += Time.deltaTime*5;
			// The counter rises 5 per second, so the sign flips every 2 seconds. Counts 0 to 9
			// give -10 and aim left, counts 10 to 19 give +10 and aim right, and the target stays
			// 30 units below.
			float driftOffset = Mathf.Sign(Mathf.Floor(this.driftCounter) % 20.0f - 10.0f) * 10.0f;
			Vector2 driftTarget = new Vector2(transform.position.x + driftOffset, transform.position.y - 30f);
			transform.position = Vector2.MoveTowards(transform.position, driftTarget, Time.deltaTime*5);
		}
		if (transform.position.y <= -55f){
			gameObject.SetActive(false);
		}
	}

	public void OnTriggerEnter2D(Collider2D col) {
	}
}
