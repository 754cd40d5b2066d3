using UnityEngine;
using System.Collections;

/// <summary>
/// It must sit on the same object as Enemy_Standard_Weapon's parent, because the weapon reads
/// GetFacingDirection from here.
/// </summary>
[RequireComponent(typeof(Rigidbody2D))]
[RequireComponent(typeof (AI))]
public class FlipSprite_Enemy_Standard : MonoBehaviour {

	/// <summary>
	/// This search runs on its own, separately from the weapon's search.
	/// </summary>
	private float targetUpdateRate = 0.5f; //TargetSearch Coroutine updaterate

	/// <summary>
	/// facingRight must match the sign of graphics.localScale.x. Only FlipSprite changes either
	/// one, and it changes both together.
	/// </summary>
	bool facingRight = true;

	//target to follow
	private Transform target;

	//child object containing the sprite that needs to be flipped
	private Transform graphics;
	
	//vector betwen target and enemy
	private Vector3 direction;

	//AI component
	private AI aiScript;

	//Shooting sprite component - > inherits distance between enemy and target
	private Enemy_Standard_Weapon weaponScript;

	//Rigidbody of Main character
	private Rigidbody2D thisRigidbody;

	private bool searchingForTarget = false; // Controls weather the target search was already started


	/// <summary>
	/// The weapon is searched for in children because it sits on a child object that rotates.
	/// </summary>
	void Awake(){

		//Grab the components
		graphics = transform.FindChild("Graphics");
		if (graphics == null){
			Debug.LogError("No child with the graphics found");
		}

		aiScript = GetComponent<AI>();
		thisRigidbody = GetComponent<Rigidbody2D>();
		weaponScript = GetComponentInChildren<Enemy_Standard_Weapon>();
	}

	/// <summary>
	/// The target is always null here, so Start always begins the search.
	/// </summary>
	void Start () {

		//starting the target search coroutine if there is no target
		if (target == null || target.tag != "Player") {

			//start the target search coroutine if it is not running already
			if (!searchingForTarget){
				StartCoroutine (TargetSearching());
			}
		}
	}

	//--------------------------------------------------------------------------------------------------------------------------------
	//Coroutine fo finding the player
	//--------------------------------------------------------------------------------------------------------------------------------
	private IEnumerator TargetSearching(){
		
		// Same scheme as in Enemy_Standard_Weapon: the flag is cleared before the wait so Update
		// can restart the search.
		if (!searchingForTarget) {
			
			//Recursion protection
			searchingForTarget = true;
			
			//Findout whether you can retrieve the player
			var sResult = GameObject.FindGameObjectWithTag ("Player");

			//if search is already started but player cannot be found
			if (sResult == null) {
				
				//enalbe new start of target search // wait for next try
				searchingForTarget = false;
				// Player lookups repeat every 0.5 s while no object tagged Player exists.
				yield return new WaitForSeconds (targetUpdateRate);
				StartCoroutine (TargetSearching());
				
			} 
			//player can be found
			else {
				target = sResult.transform;
				searchingForTarget = false;
			}
		} 
		
	}

	//--------------------------------------------------------------------------------------------------------------------------------
	// Update is called once per frame - > if main character is detected flip Y direction of enemy sprite to face forward
	//--------------------------------------------------------------------------------------------------------------------------------
	void Update () {

		//starting the target search coroutine if there is no target
		if (target == null || target.tag != "Player") {

			//start the target search coroutine if it is not running already
			if (!searchingForTarget){
				// The search restarts whenever the target is lost, for example when the player
				// object is destroyed during a takeover.
				StartCoroutine (TargetSearching());
			}
			// Facing stays unchanged until a target exists.
			return;
		}

		//calculate direction depending on if the enemy is using the mouse or rigidbody
		if (aiScript.enabled) {

			//if target is inside aiming distance set direciton towards target
			if (weaponScript.IsInAimingDistance()){
				// An enemy driven by AI faces the player while in aiming range, and otherwise
				// faces its own movement.
				direction = (target.position - transform.position).normalized;
			} 
			//if target is outside aiming distance - > flip towards movement direction
			else {
				//take the Vector2 velocity of the rigidbody as a Vector3
				direction = new Vector3(thisRigidbody.velocity.x, thisRigidbody.velocity.y,0);
			}
		} 
		else {
			// With AI disabled, the body is player-controlled and faces the mouse.
			direction = (Camera.main.ScreenToWorldPoint (Input.mousePosition) - transform.position).normalized;
		}

		//if the enemy is not moving horizonatally yet - > face the target horizonatally
		if (direction.x == 0) {

			//calculate direction towards target 
			direction = (target.position - transform.position).normalized;
		} 

		//if negative X and current faceing direction is false
		if (direction.x < 0 && facingRight) {
			// Flips only on a sign change of direction.x. A zero x after the fallback keeps the
			// current facing.
			FlipSprite ();
		} 

		//if positive X and current faceing direction is true
		else if (direction.x > 0 && !facingRight) {
			FlipSprite (); 
		} 

	}

	//--------------------------------------------------------------------------------------------------------------------------------
	// flips the local Y scale - > updates facing direction after checking for current facing direction
	//--------------------------------------------------------------------------------------------------------------------------------
	private void FlipSprite(){
		
		facingRight = !facingRight;
		
		Vector3 newTheScale = graphics.localScale;
		newTheScale.x *= -1;
		graphics.localScale = newTheScale;         
	}

	//--------------------------------------------------------------------------------------------------------------------------------
	// getter function to retrieve local facing direction
	//--------------------------------------------------------------------------------------------------------------------------------
	public bool GetFacingDirection(){
		return facingRight;
	}
}
