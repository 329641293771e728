using UnityEngine;

public class itemPickup : MonoBehaviour {
	
	public sysControl level;
	protected float driftCounter;
	protected AudioSource audioCtrl;
	protected ParticleSystem particles;
	protected GameObject icon;
	protected bool collected;
	
	private void Start() {
		GameObject currentLevel = GameObject.Find("level");
		this.level = currentLevel.GetComponent<sysControl>();
		this.audioCtrl = base.GetComponent<AudioSource>();
		this.particles = base.GetComponent<ParticleSystem>();
		this.icon = base.transform.GetChild(0).gameObject;
	}
	
	private void Update() {
		if (this.level.playerShip != null && Vector2.Distance(base.transform.position, this.level.playerShip.transform.position) <= this.level.playerShip.GetComponent<shipFrame>().collectionDistance && this.collected != true) {
			base.transform.position = Vector2.MoveTowards(base.transform.position, this.level.playerShip.transform.position, Time.deltaTime*5);
		}
		else{
			this.driftCounter += Time.deltaTime*5;
			float driftOffset = Mathf.Sign(Mathf.Floor(this.driftCounter) % 20.0f - 10.0f) * 10.0f;
			Vector2 driftTarget = new Vector2(base.transform.position.x + driftOffset, base.transform.position.y - 30f);
			base.transform.position = Vector2.MoveTowards(base.transform.position, driftTarget, Time.deltaTime*5);
		}
		if (base.transform.position.y <= -55f){
			base.gameObject.SetActive(false);
		}
	}

	public void OnTriggerEnter2D(Collider2D col) {
	}
}
