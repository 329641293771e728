/*
 * Carries two integers, shipID and teamID, and defines no behaviour.
 */
using UnityEngine;

public class ExplosionCtrl : MonoBehaviour {
	
	public int shipID;
	public int teamID;
}
