using UnityEngine;
using System.Collections;

/// <summary>
/// Enemy_Collisions is required because Kill reads the last hit direction from it.
/// </summary>
[RequireComponent(typeof(Enemy_Collisions))]

public class HealthScript : MonoBehaviour {

	//Inspector
	public Transform playerPrefab; // player prefab to adjust in inspector for spawning new player object
	public Transform enemyHeadPrefab; // head prefab for when a enemy is killed
	public Transform enemyBodyPrefab; // body prefab for when a enemy is killed
	/// <summary>
	/// Spawned by Kill for both the player and enemies. The head and body prefabs are only used for
	/// execution.
	/// </summary>
	public Transform deadEnemyPrefab; // gameobject for enemy that fell into abbys or was killed

	public int maxHealth = 3; // maximum health that this object can have

	public AudioSource audioScrSplatter;

	//private variables
	private int currentHealth; // current health level

	//Scripts
	private Enemy_Collisions collisionScript; // retrieving collisionDirection for rigidbodies - > to knock back the previously controlled enemy

	//camera shake script for execution death sequence
	private CameraShake camShakeScript;

	//movement script to make the enemy immovable during the excecution sequence
	private Movement movementScript;

	//sountrack controller - > pausing main loop and unpausing it when excecution is over
	private SoundtrackController soundScript;

	//--------------------------------------------------------------------------------------------------------------------------------
	// Awake is called at the startup of the script - > getting the components
	//--------------------------------------------------------------------------------------------------------------------------------
	void Awake () {
		//Getting the script enemy collisions
		collisionScript = GetComponent<Enemy_Collisions>();

		//Gettig the camShakeScript
		camShakeScript = Camera.main.GetComponent<CameraShake>();

		//Getting the movement script
		movementScript = GetComponent<Movement>();

		// Needs a scene object named "Camera" holding a SoundtrackController in it or its
		// children. If it is missing, DoExcecution fails at UnpauseMainLoop.
		if (GameObject.Find ("Camera").GetComponentInChildren<SoundtrackController>() != null) {
			soundScript = GameObject.Find ("Camera").GetComponentInChildren<SoundtrackController>();
		} else {
			Debug.LogError ("No Camera gameobject found");
		}
	}

	//when this script is available
	void Start(){

		//setting current health of this object to maximum health
		currentHealth = maxHealth;

		//Setting player is alive bool in Gamemanager if this is the player object
		if (gameObject.tag == "Player") {
			// Registers this object as the living player each time a player object spawns,
			// including one spawned by an execution.
			GameManager.instance.SetPlayerIsAlive (true);
		} 
	}

    //--------------------------------------------------------------------------------------------------------------------------------
	// adjusting the health of this object after it gets hit
	//--------------------------------------------------------------------------------------------------------------------------------
	public void AdjustHealth (int damage){
		
		//setting currentHealth to currentHealth - damage
		currentHealth -= damage;

		//if current health is < = 0 initiate kill on this object
		if (currentHealth <= 0 && currentHealth + damage > 0) {
			// Kill runs only on the hit that takes health to 0 or below, so a second hit in the
			// same frame does not kill again.
			Kill();
		}
	}

	//--------------------------------------------------------------------------------------------------------------------------------
	// spawning corpse or head and body - >  destroying this object
	//--------------------------------------------------------------------------------------------------------------------------------
	public void Kill(){

		//if this object is the player
		if (gameObject.tag == "Player") {

			//Spawn the dead enemy prefab
			Transform deadEnemyInScene = Instantiate(deadEnemyPrefab, transform.position, Quaternion.identity) as Transform;
			//call on death behaviour script and tell it to do awesome stuff --> with knockback and isPlayer set to true
			deadEnemyInScene.GetComponent<OnDeathBehaviour> ().StartDeathSequence(collisionScript.GetHitDirection(), 0, true, false);

		} 

		//if this object is a enemy
		else if (gameObject.tag == "Enemy") {

			//remove enemy from the enemies list in gamemanager
			GameManager.instance.RemoveEnemyFromList(gameObject);

			//spawn the dead enemy prefab
			Transform deadEnemyInScene = Instantiate(deadEnemyPrefab, transform.position, Quaternion.identity) as Transform;
			//call on death behaviour script and tell it to do awesome stuff --> with knockback and isPlayer set to false
			deadEnemyInScene.GetComponent<OnDeathBehaviour> ().StartDeathSequence(collisionScript.GetHitDirection(), 0, false, false);
		}

		//Removing offscreen_indicator if it is showing
		if (UI_Static.instance != null) {
			// Removes the off-screen marker before Destroy so the indicator list does not keep a
			// dead entry.
			UI_Static.instance.RemoveEnemy (gameObject);
		}
		

		//destroying this gameobject (player or enemy)
		Destroy (gameObject);
	}

	//--------------------------------------------------------------------------------------------------------------------------------
	// callable excecution - > starts excecution sequence coroutine
	//--------------------------------------------------------------------------------------------------------------------------------
	public void Excecute(bool _spawnPlayer){
		// Movement is frozen right away, while the coroutine waits 1.7 s before removing the
		// object.
		StartCoroutine(DoExcecution(_spawnPlayer));

		// Requires a Movement component, because it is not guaranteed by RequireComponent.
		movementScript.SetCanMove (false);
	}

	//--------------------------------------------------------------------------------------------------------------------------------
	// excecution coroutine - > CameraShake and Sound Effect - > then instantiate 2 seperate enemy pieces and if requested a player object
	//--------------------------------------------------------------------------------------------------------------------------------
	private IEnumerator DoExcecution(bool _spawnPlayer){

		// The flag is cleared when the next level loads.
		GameManager.instance.SetPlayerIsInExecution (true);

		//Sound - > start the splatter
		if(audioScrSplatter != null && Application.loadedLevelName != "Level07")
		{
			// Level07 plays no splatter.
			audioScrSplatter.Play();
		}

		//----------
		//shake camera
		camShakeScript.Shake(0.007f, 1.7f);
		
		//wait for camshake to end
		yield return new WaitForSeconds (1.7f);
		
		//shoot enemy head and body to random direction
		Vector2 knockBackDir = new Vector2 (Random.Range (-1f, 1f), Random.Range (-1f, 1f)).normalized;
		
		// Head and body fly in opposite directions along the same random axis.
		Transform enemyHeadInScene = Instantiate(enemyHeadPrefab, transform.position, Quaternion.identity) as Transform;
		enemyHeadInScene.GetComponent<OnDeathBehaviour> ().StartDeathSequence(knockBackDir, 2, true, true);	
		
		Transform enemyBodyInScene = Instantiate (enemyBodyPrefab, transform.position, Quaternion.identity) as Transform;
		// The extra arguments to StartDeathSequence are 2, true, true here, compared with 0 and
		// false on the plain death path in Kill.
		enemyBodyInScene.GetComponent<OnDeathBehaviour> ().StartDeathSequence(knockBackDir*-1, 2, true, true);

		//----------

		//If a new player object should be created
		if(_spawnPlayer){
			//spawn new player 
			Instantiate (playerPrefab, transform.position, Quaternion.identity);
		}

		//Removing offscreen_indicator if it is showing
		if (UI_Static.instance != null) {
			// Executed enemies are not taken out of GameManager's enemies list here. Only Kill
			// does that.
			UI_Static.instance.RemoveEnemy (gameObject);
		}

		// Resumes the soundtrack that was paused for the execution, once per executed object.
		soundScript.UnpauseMainLoop ();


		//Destroy this gameobject
		Destroy (gameObject);

	}


	//--------------------------------------------------------------------------------------------------------------------------------
	// getter function to retrieve the current health
	//--------------------------------------------------------------------------------------------------------------------------------
	public int GetCurrentHealth(){
		return currentHealth;
	}

	//--------------------------------------------------------------------------------------------------------------------------------
	// getter function to retrieve the maximum health
	//--------------------------------------------------------------------------------------------------------------------------------
	public int GetMaxHealth(){
		return maxHealth;
	}
}
