using UnityEngine;

public class weapon_block : system_block {
	
	/*weapon_blocks extend the system_block with the stats a weapon part needs.*/
	public int projectileID;
	public float energyCost;
	public float yOffset;
	public bool bomb;
	public bool isActiveBomb;
	public int radarStr;
}
