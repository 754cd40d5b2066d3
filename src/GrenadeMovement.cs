using UnityEngine;
using System.Collections; 

/// <summary>
/// The grenade's motion comes entirely from physics: one velocity set and a random spin.
/// </summary>
[RequireComponent(typeof(Rigidbody2D))]
[RequireComponent(typeof(Animator))]
public class GrenadeMovement : MonoBehaviour {

	private Rigidbody2D rb;
	private float shotSpeed;
	/// <summary>
	/// Set by StartGrenadeMovement; Vector2.zero until the grenade is thrown.
	/// </summary>
	private Vector2 direction;
	private Animator anim;
	
	void Awake(){
		rb = GetComponent<Rigidbody2D>();
		anim = GetComponent<Animator>();
		// The pulse timer starts at spawn, in Awake, rather than when the grenade is thrown.
		StartCoroutine(Pulse());
	}

	//--------------------------------------------------------------------------------------------------------------------------------
	// getter function to retrieve the direction
	//--------------------------------------------------------------------------------------------------------------------------------
	public Vector2 GetDirection(){
		return direction;
	}


	//--------------------------------------------------------------------------------------------------------------------------------
	// starts the movements - > sets velocity and applies a little random torque
	//--------------------------------------------------------------------------------------------------------------------------------
	public void StartGrenadeMovement(Vector2 direction, float speed){
		// The caller controls the scale: a direction of length 1 makes speed equal to units per
		// second.
		this.direction = direction;
		rb.velocity = direction * speed;
		// The random torque between -4 and 4 makes each grenade spin a little differently.
		rb.AddTorque(Random.Range(-4f, 4f));
	}

	//--------------------------------------------------------------------------------------------------------------------------------
	// grenade prefab pulse - > changes animation state after 1 second to the pulse animation
	//--------------------------------------------------------------------------------------------------------------------------------
	private IEnumerator Pulse(){
		
		//wait for 1 second
		yield return new WaitForSeconds(1f);
		
		//change to grenade pulse animation
		anim.SetTrigger("Pulse");
	}

}
