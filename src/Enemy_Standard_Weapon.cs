using UnityEngine;
using System.Collections;

/// <summary>
/// Flip and Shots are fetched with GetComponentInParent because this script lives on the rotating
/// weapon child.
/// </summary>

public class Enemy_Standard_Weapon : MonoBehaviour {
	
	//Inspector
	public float aimingDistance = 0.5f; // distance at which the enemy should start aiming at the player

	//private variables
	private float targetUpdateRate = 0.5f; //TargetSearch Coroutine updaterate
	private Transform target, //target Transform to follow
				 graphics; //Child object containing the sprite

	//Vectors
	private Vector3 targetPos, //Target Position Vector
				originPos, // Origin Position Vector
				direction; //Direction vector between originPos and targetPos

	/// <summary>
	/// facingRightInRotation must always match the sign of graphics.localScale.y. Only
	/// FlipSpriteInRotation changes either one, and it changes both together.
	/// </summary>
	private bool 	canRotate = false, //wheter the script can currently rotate the sprite
				isPlayer = false, //is the current enemy the player object
				facingRightInRotation = true, //Wheter the sprite is currently facing right
				searchingForTarget = false; // Controls weather the target search was already started

	/// <summary>
	/// distance is not updated while there is no target, so IsInAimingDistance keeps its last
	/// value. Before the first measurement it is 0, which counts as in range.
	/// </summary>
	private float 	distance; //distance between target an weapon - > needed to calculate distance for the flipSprite_Enemy_Standard Script


	//Vector2
	private Vector2 currentVel; // holds the velocity of the rigidbody - > needed to rotate the lasar in the same direction as the rigidbody is moving

	//Scripts
	private Shots shotsScript; //Shots Script to check if the enemy is currently shooting
	private FlipSprite_Enemy_Standard flipScript; //FlipSprite - to retrieve direction

	/// <summary>
	/// Both the Graphics child and the parent components must exist, because Update and the flip
	/// logic use them without null checks.
	/// </summary>
	void Awake(){
		//getting the components
		shotsScript = GetComponentInParent<Shots>();
		graphics = transform.FindChild("Graphics");
		if (graphics == null){
			Debug.LogError ("No Child with the name graphics found");
		}
		flipScript = GetComponentInParent<FlipSprite_Enemy_Standard> ();
	}

	/// <summary>
	/// The same search start is repeated in Update, so a target lost later is found again.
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

		// The flag stops two searches from running in parallel. It is cleared before the wait, so
		// Update may start a second search during that wait.
		if (!searchingForTarget) {

			//Recursion protection
			searchingForTarget = true;

			//Findout whether you can retrieve the player
			var sResult = GameObject.FindGameObjectWithTag ("Player");

			//if search is already started but player cannot be found
			if (sResult == null) {

				//enalbe new start of target search // waiting for next try
				searchingForTarget = false;
				// The search polls every targetUpdateRate seconds, which is 0.5 s by default,
				// until an object tagged Player exists.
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
	// Update is called once per frame - > if target is available rotate weapon sprite to target vector
	//--------------------------------------------------------------------------------------------------------------------------------
	void Update () {
		
		originPos = transform.position;
		// The velocity is read every frame because knockback and AI movement change it.
		currentVel = GetComponentInParent<Rigidbody2D> ().velocity;

		//starting the target search coroutine if there is no target
		if (target == null || target.tag != "Player") {

			//start the target search coroutine if it is not running already
			if (!searchingForTarget){
				StartCoroutine (TargetSearching());
			}
			// With no target, nothing rotates this frame, and the weapon keeps its last rotation.
			return;
		}

		distance = Vector2.Distance (target.position, transform.position);

		//is player - > sprite is contolled via mouse
		if (isPlayer) {
			canRotate = true;
			// ScreenToWorldPoint keeps the camera's z. It is zeroed so the aim vector stays in the
			// 2D plane.
			targetPos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			targetPos.z = 0; 
		} 
		//is not player
		else {

			//If the player is inside the aiming distance of the enemy
			if (distance < aimingDistance) {
				targetPos = target.position;
				canRotate = true;
			} 
            else{
				//target is to far away - > don't rotate the rotating gameobject - > it stays in the last known position
				canRotate = false;
			}

		}

		//if the sprite can rotate
		if (canRotate) {

            //direction of rotating object
			direction = targetPos - originPos;

			//calculating the rotation from the direction vector - > equation from unity docs
			float rotZ = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;

			//finally rotating the rotating gameobject - > vector3 - > eulerAngle depends on global Z-Axis, since we are in a 2d environment
			transform.rotation = Quaternion.Euler(0f, 0f, rotZ);

			//changing the localScale.y of the sprite weapon to avoide floped sprints if aiming on negative X directions
			CorrectLocalYScale(rotZ);

		} 

		//can not rotate but it is not shooting - > enemy wants to rotate in the movement direction
		else if (!shotsScript.IsShooting()){

			//if not moving horizonatally - > rotate in direction of the last watched direction
			if(currentVel.x == 0){

				// When standing still horizontally, the body's facing decides the weapon angle: 0°
				// when facing right, 180° when facing left.
				if (flipScript.GetFacingDirection()){
					//face right
					transform.rotation = Quaternion.Euler(0f,0f,0f);
				}

				else{
					//face left
					transform.rotation = Quaternion.Euler(0f,0f,180f);
				}
			}
			
			// if moving negative x
			if(currentVel.x < 0){
				//face left 
				transform.rotation = Quaternion.Euler(0f,0f,180f);
			}
			
			// if moving positive x
			else if(currentVel.x > 0){
				//face right
				transform.rotation = Quaternion.Euler(0f,0f,0f);
			}

			// Unity reports eulerAngles.z in the range 0–360, so 180° lands in the flipped band of
			// CorrectLocalYScale.
			CorrectLocalYScale(transform.eulerAngles.z);
		}





	}

	/// <summary>
	/// The argument is ignored. The angle is re-read from eulerAngles.z in the range 0–360, so an
	/// Atan2 result of -135° arrives here as 225°.
	/// </summary>
	private void CorrectLocalYScale(float _rotZ){

		//(need for correct local y scale when aiming towards negative X-axis )
		
		float rot = transform.eulerAngles.z;
		
		//if current facingDirection is right
		if (facingRightInRotation) {
			// Between 90° and 270° the barrel points left. The sprite is mirrored on y there so it
			// is not drawn upside down.
			if (rot > 90 && rot < 270) {
				FlipSpriteInRotation ();

			}
		} 

		//if current facingDirection is left
		if (!facingRightInRotation) {

			// The two checks cannot both be true in one call, so at most one flip happens per
			// call. Exactly 90° or 270° keeps the current state.
			if (rot < 90){
				FlipSpriteInRotation ();
			}

			if (rot > 270){
				FlipSpriteInRotation ();
			}
		}
	}

	//--------------------------------------------------------------------------------------------------------------------------------
	// changes the local Y scale if looking towards negative X - > used in CorrectLocalYScale
	//--------------------------------------------------------------------------------------------------------------------------------
	private void FlipSpriteInRotation(){
		
		facingRightInRotation = !facingRightInRotation;
		
		Vector3 newTheScale = graphics.localScale;
		newTheScale.y *= -1;
		graphics.localScale = newTheScale;         
	}

	//--------------------------------------------------------------------------------------------------------------------------------
	// getter function to retrieve the direction from the rotation parent (sprite weapon)
	//--------------------------------------------------------------------------------------------------------------------------------
	public Vector3 GetDirection()
    {
	// direction is only updated while the weapon aims at a target or the mouse. Otherwise this
	// returns a stale vector, and it is not normalized.
	return direction;
	}

	//--------------------------------------------------------------------------------------------------------------------------------
	// getter function to retrieve the rotation of the weapon
	//--------------------------------------------------------------------------------------------------------------------------------
	public Quaternion GetRotation(){
		return transform.rotation;
	}

	//--------------------------------------------------------------------------------------------------------------------------------
	// getter function to check wether the target is inside the aiming distance
	//--------------------------------------------------------------------------------------------------------------------------------
	public bool IsInAimingDistance(){
		// The comparison is strict, so a target exactly at aimingDistance counts as out of range.
		if(distance < aimingDistance){
			return true;
		}
		return false;
	}

	//--------------------------------------------------------------------------------------------------------------------------------
	// setter function to set isPlayer bool
	//--------------------------------------------------------------------------------------------------------------------------------
	public void SetisPlayer(bool _isPLayer){
		// When true, the weapon follows the mouse and ignores aimingDistance.
		isPlayer = _isPLayer;
	}
}
