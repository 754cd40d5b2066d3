/*
 * Handles a shot's collisions. Level geometry and players always spawn an explosion and remove the
 * shot; enemies and shields do so only while the player is in an enemy. Dead players stop
 * colliding with the shot.
 */
using UnityEngine;

public class ShotCollisions : MonoBehaviour {

	public Transform shotExplosion;


	void OnCollisionEnter2D(Collision2D coll)
	{
		if (coll.gameObject.tag == "Level" || LayerMask.LayerToName(coll.gameObject.layer) == "Level")
		{
			// Zeig die Explosion
			Instantiate(shotExplosion, transform.position, Quaternion.identity);

			// Zerstöre den Schuss
			Destroy(gameObject);
		}

		if (coll.gameObject.tag == "Enemy" || coll.gameObject.tag == "Shield")
		{
			// Otherwise an enemy or shield hit leaves the shot in place.
			if (GameManager.instance.GetPlayerIsInEnemy() == true)
			{
				// Zeig die Explosion
				Instantiate(shotExplosion, transform.position, Quaternion.identity);
				
				// Zerstöre den Schuss
				Destroy(gameObject);
			}
		}

		if (coll.gameObject.tag == "Player")
		{
			// Zeig die Explosion
			Instantiate(shotExplosion, transform.position, Quaternion.identity);
			
			// Zerstöre den Schuss
			Destroy(gameObject);
		}

		if (coll.gameObject.tag == "PlayerDead")
		{
			// Ignores further contact between these two colliders.
			Physics2D.IgnoreCollision(coll.gameObject.GetComponent<Collider2D>(), gameObject.GetComponent<Collider2D>());
		}
	}

}
