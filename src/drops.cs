/*
 * Holds an editor-set score and drop rates for three rarities.
 */
using UnityEngine;

public class drops : MonoBehaviour {
	public int score = 100;
	
	public float commonDropRate = 10.0f;
	public float uncommonDropRate = 20.0f;
	public float rareDropRate = 10.0f;
}
