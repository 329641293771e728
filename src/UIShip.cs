/*
 * Holds a ship's grid, rotation, color, system and weapon data as five public strings for other
 * scripts.
 */
using UnityEngine;

public class UIShip : MonoBehaviour
{
	public string gridString;
	public string rotationString;
	public string colorString;
	public string systemString;
	public string weaponString;
	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
		
	}

	public void drawShip()
	{
	}
}
