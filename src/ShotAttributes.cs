/*
 * Holds a shot's damage amount, 10 by default, and returns it.
 */
using UnityEngine;

public class ShotAttributes : MonoBehaviour {

	public int damageValue = 10;

	public int GetDamagValue()
	{
		return damageValue;
	}



}
