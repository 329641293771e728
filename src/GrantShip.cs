/*
 * Empty component whose only member is a constructor doing nothing.
 */
using UnityEngine;

public class GrantShip : MonoBehaviour
{
	public GrantShip ()
	{
		
	}
}
