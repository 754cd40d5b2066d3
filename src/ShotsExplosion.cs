/*
 * Destroys its own object when OnAnimationPlayed is called, ending the explosion.
 */
using UnityEngine;

public class ShotsExplosion : MonoBehaviour {

	public void OnAnimationPlayed()
	{
		Destroy(gameObject);
	}
}
