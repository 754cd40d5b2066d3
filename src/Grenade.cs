using UnityEngine;

/// <summary>
/// Explodes once, either on its timer or when it touches a projectile, enemy, player or shield. It
/// is destroyed in the same step.
/// </summary>
public class Grenade : MonoBehaviour {

	//Inspector
	public Transform exploPrefab;
	/// <summary>
	/// Seconds, measured from Start with Time.time.
	/// </summary>
	public float timeTillExplosion = 3f;
	public float explosionRadius = 1f;
	public float explosionDuration = 2f;

	/// <summary>
	/// This must be set through SetExplosionLayer before the explosion, otherwise null is passed on
	/// to the Explosion.
	/// </summary>
	private string explosionLayer; // layer of the explosion 

	private float startingTime; // time for the time based explosion

	/// <summary>
	/// Guards against a second explosion when the timer and a contact fire in the same frame,
	/// because Destroy is deferred.
	/// </summary>
	private bool explosionStartet = false; // starts the explosion


	void Start () {
		//setting startingTime
		startingTime = Time.time;
	}

	void Update () {
		//calculation currentTime
		float currentTime = Time.time - startingTime;

		//Explode after certain time (if not explosion was already started due to collider detection)
		if (currentTime >= timeTillExplosion && explosionStartet == false){
			// With timeTillExplosion at 0 or below, the grenade explodes on its first Update.
			DoExplosion();
		}
	}

	//--------------------------------------------------------------------------------------------------------------------------------
	// A projectile has entered the trigger collider of the grenade prefab - > starting the explosion
	//--------------------------------------------------------------------------------------------------------------------------------
	void OnTriggerEnter2D(Collider2D coll){
		if(coll.tag == "Projectile" && explosionStartet == false){
			// Trigger contacts react only to projectiles. Solid contacts also react to bodies and
			// shields.
			DoExplosion();
		}
	}

	//--------------------------------------------------------------------------------------------------------------------------------
	// A projectile has hit the collider of the grenade prefab - > starting the explosion
	//--------------------------------------------------------------------------------------------------------------------------------
	void OnCollisionEnter2D(Collision2D coll){
		if(coll.gameObject.tag == "Projectile" && explosionStartet == false){
			DoExplosion();
		}
		if (coll.gameObject.tag == "Enemy" && explosionStartet == false){
			DoExplosion();
		}
		if (coll.gameObject.tag == "Player" && explosionStartet == false){
			DoExplosion();
		}
		if (coll.gameObject.tag == "Shield" && explosionStartet == false){
			DoExplosion();
		}
	}

	//--------------------------------------------------------------------------------------------------------------------------------
	// seting explosionLayer for the shot of the enemy or player
	//--------------------------------------------------------------------------------------------------------------------------------
	public void SetExplosionLayer(string _explosionLayer){
		explosionLayer = _explosionLayer;
	}

	//--------------------------------------------------------------------------------------------------------------------------------
	// Instantiates the explosion , destroys the grenade and tells the explosion script to start the explosion
	//--------------------------------------------------------------------------------------------------------------------------------

	private void DoExplosion(){

		// The flag is set first so every later callback in this frame sees that the explosion has
		// started.
		explosionStartet = true;

		//spawning explosion
		Transform boom = Instantiate(this.exploPrefab, this.transform.position, Quaternion.identity) as Transform;

		//starting the explosion
		boom.GetComponent<Explosion>().StartExplosion(explosionDuration, explosionRadius, explosionLayer);

		//destroying the grenade
		Destroy(this.gameObject);
		
	}
}
