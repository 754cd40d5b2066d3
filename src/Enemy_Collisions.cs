using UnityEngine;
using System.Collections;

/// <summary>
/// Only StateSwitch, HealthScript and Movement are fetched with GetComponent in Awake; the
/// SpriteRenderer is searched for in children as well.
/// </summary>
[RequireComponent(typeof(StateSwitch))]
[RequireComponent(typeof(HealthScript))]
[RequireComponent(typeof(Movement))]
[RequireComponent(typeof(Rigidbody2D))]

public class Enemy_Collisions : MonoBehaviour {

	/// <summary>
	/// All three are in seconds except knockBackValue, which is a force handed straight to
	/// Rigidbody2D.AddForce.
	/// </summary>
	public float flashTime = 0.2f, //Duration for the collision flash
	knockBackValue = 100f, //Strength of the knockback
	rigidTime = 0.3f; //Duration of the knockback

	public AudioSource audioScrHurt;

	private StateSwitch stateSwitchScript;
	private HealthScript healthScript;
	private Movement movementScript;
	private SpriteRenderer thisRenderer;
	private Rigidbody2D thisRigidbody;
	/// <summary>
	/// Holds the last hit's direction. HealthScript reads it when it spawns the corpse, so it must
	/// be set before AdjustHealth can reach Kill.
	/// </summary>
	private Vector2 hitDirection;

//--------------------------------------------------------------------------------------------------------------------------------
// AWAKE - > calls before the first frame update
//--------------------------------------------------------------------------------------------------------------------------------
	void Awake () {

		//Getting the components
		stateSwitchScript = GetComponent<StateSwitch>();
		healthScript = GetComponent<HealthScript>();
		movementScript = GetComponent<Movement>();
		thisRenderer = GetComponentInChildren<SpriteRenderer>();
		thisRigidbody = GetComponent<Rigidbody2D>();
	}

	/// <summary>
	/// A touch from the player starts a takeover of this enemy. A shot lowers health, knocks the
	/// body back, flashes it and destroys the shot.
	/// </summary>
	void OnCollisionEnter2D(Collision2D coll){

		// if collision with a player object and player is not in an enemy
		if (coll.gameObject.tag == "Player" && !GameManager.instance.GetPlayerIsInEnemy()){

			//call the DoTakeOver function from stateSwitch Script and pass the object the current enemy is colliding with
			stateSwitchScript.DoTakeOver(coll.gameObject);
			}

		//------------------------------
		// Projektil hit
		//------------------------------
		if (coll.gameObject.tag == "Projectile" || coll.gameObject.tag == "ProjectileGrenade"){

			// The hurt sound is optional and is skipped when it is unassigned or disabled.
			if (audioScrHurt != null && audioScrHurt.enabled == true){
				audioScrHurt.Play();
			}

			//Calculate hitDirection in which the enemy will be knocked back
			if (coll.gameObject.GetComponent<ShotsMovement>() != null){
				// The shot's own travel direction is used so the knockback pushes along the shot's
				// path.
				hitDirection = coll.gameObject.GetComponent<ShotsMovement>().GetDirection();
			}
			else{
				// With no ShotsMovement, a random direction is used. Both components are
				// non-negative, so the push only ever goes up and to the right.
				hitDirection = new Vector2(Random.value, Random.value).normalized;
			}

			//Adjust Health Points
			healthScript.AdjustHealth(coll.gameObject.GetComponent<ShotAttributes>().GetDamagValue());

			//If an enemy is currently controlled
			if (GameManager.instance.GetPlayerIsInEnemy()){
				//if current health is above 0
				if (healthScript.GetCurrentHealth() > 0){
					// Only the body the player currently controls is ejected, and only if it
					// survived the hit. A lethal hit is left to Kill.
					if (gameObject.tag == "Player"){
						stateSwitchScript.DoLeave(true, hitDirection);
					}
				}
			}

			//Coroutines responsible for the flashing and the knockback on health reduction
			StartCoroutine(DoKnockback());
			// Both coroutines run even after Kill has destroyed this object in the same call,
			// since Destroy only takes effect at the end of the frame.
			StartCoroutine(DoHitFlash());


			//Destroy the shot
			Destroy (coll.gameObject);
		}
	}

	//--------------------------------------------------------------------------------------------------------------------------------
	// Projekctile entered the collider of the enemy - > adjust healthpoints and possibly initiate a take over 
	//--------------------------------------------------------------------------------------------------------------------------------
	private void OnTriggerEnter2D(Collider2D coll)
	{
		//only if the object is of the tag projectile --> important for projectiles that stay in an enemie's collider
		if (coll.tag == "Projectile"){
		
			//Adjust Health Points
			ShotAttributes tempShotScript = coll.gameObject.GetComponent<ShotAttributes>();
			// Trigger hits tolerate projectiles without ShotAttributes. The collision path above
			// assumes the component is present.
			if (tempShotScript != null){
				healthScript.AdjustHealth(tempShotScript.GetDamagValue());
			}

			//If an enemy is currently controlled
			if (GameManager.instance.GetPlayerIsInEnemy()){
				//if current health is above 0
				if (healthScript.GetCurrentHealth() > 0){
					if (gameObject.tag == "Player"){
						// hitDirection is not refreshed on this path, so the player is ejected
						// along whatever direction the last collision hit stored.
						stateSwitchScript.DoLeave(true, hitDirection);
					}
				}
			}

			//Coroutines responsible for the flashing and the knockback on health reduction
			StartCoroutine(DoKnockback());
			StartCoroutine(DoHitFlash());
		
		}
	}

	
	//--------------------------------------------------------------------------------------------------------------------------------
	// getter method to retrieve knockBack direction
	//--------------------------------------------------------------------------------------------------------------------------------
	public Vector2 GetHitDirection(){
		// This starts at Vector2.zero until the first hit sets it.
		return hitDirection;
	}

	//Coroutines --------------------------------------------------------------------------------------------------------------------

	//--------------------------------------------------------------------------------------------------------------------------------
	// Changing the shader of the enemy for "flashTime", to indicate the enemy is hurt
	//--------------------------------------------------------------------------------------------------------------------------------
	private IEnumerator DoHitFlash(){

		//Change Shader of enemy
		thisRenderer.material.SetFloat("_FlashAmount",1); 

		//Wait for flashTime to over and reverse shader
		yield return new WaitForSeconds(flashTime);
		// Overlapping hits each start a flash, so the first one to finish clears the flash while a
		// later one is still running.
		thisRenderer.material.SetFloat("_FlashAmount",0);
	}
	
	//--------------------------------------------------------------------------------------------------------------------------------
	// Move the enemy backwards in the opposite direction of the collision
	//--------------------------------------------------------------------------------------------------------------------------------
	private IEnumerator DoKnockback(){

		//Temporary Switch to Rigidbody from kinamtically movement - > set can move on movementscript of enemy to false
		movementScript.SetCanMove(false);

		//set movement to zero to unable false movement coming from the enemys movement script after the rigidbody is set to false
		movementScript.SetMovement(Vector2.zero);

		//Adding the knockback
		thisRigidbody.AddForce(hitDirection * knockBackValue);

		//waiting for knock back duration to over
		yield return new WaitForSeconds(rigidTime);

		//Setting movement to kinamtically without knockback
		movementScript.SetCanMove(true);
	}
}
