using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Boss health. At zero it executes every enemy, runs timed explosions and starts the credits.
/// </summary>
public class HealthScriptBoss : MonoBehaviour {

	//Inspector
	public GameObject camPoint;

	/// <summary>
	/// Compared against the sum of damage values, so hits with damage above 1 count more than once.
	/// </summary>
	public int maxHealth = 3; // maximum number of hits before this object gets destroyed

	public Transform[] exploPrefabs;
	public float explosionRadius = 2f,
	timeBetweenExplosions = 0.2f,
	explosionDuration = 6f;

	public AudioSource[] audioScrExplosions;

	private int currentHealth;
	
	/// <summary>
	/// wasKilled makes Kill a one-shot. sceneFadeStartet makes the credits start a one-shot.
	/// </summary>
	private bool 	sceneFadeStartet = false,
				wasKilled = false;
	

	//--------------------------------------------------------------------------------------------------------------------------------
	// components needey for perforing tasks
	//--------------------------------------------------------------------------------------------------------------------------------
	private CameraShake camShakeScript;
	/// <summary>
	/// These components are required on the boss object and are used without null checks in Kill.
	/// </summary>
	private BossBeamController beamControllerScript;
	private SpriteRenderer thisRenderer;
	private SpawnManager spawnManagerScript;
	private Camera2DFollow camScript;

	private SoundtrackController soundScript;
	
	//--------------------------------------------------------------------------------------------------------------------------------
	// Getting the camshake script from the camera for shakiness of the boss on death
	//--------------------------------------------------------------------------------------------------------------------------------
	void Awake(){
		camShakeScript = Camera.main.GetComponent<CameraShake>();
		beamControllerScript = GetComponent<BossBeamController> ();
		thisRenderer = GetComponent<SpriteRenderer>();
		spawnManagerScript = GetComponent<SpawnManager> ();
		camScript = GameObject.Find ("Camera").GetComponentInChildren<Camera2DFollow> ();
		// Unlike HealthScript, the SoundtrackController is read from the Camera object itself, not
		// from its children.
		soundScript = GameObject.Find ("Camera").GetComponent<SoundtrackController> ();
	}

	void Start(){
		//setting current health to maximum health
		currentHealth = maxHealth;

		//Setting gamemanager player is in boss stage bool to true if boss spawns
		GameManager.instance.SetPlayerisInBossStage (true);
	}

	//--------------------------------------------------------------------------------------------------------------------------------
	// Adjusting health of the boss after the boss has been hit - > destroys the boss if health is <= 0
	//--------------------------------------------------------------------------------------------------------------------------------
	public void AdjustHealth(int damage){

		//adjusting health
		currentHealth -= damage;

		//if health is below 0 - > and the boss wasn't destroyed yet
		if (currentHealth <= 0 && !wasKilled) {
			
			//do one shot coroutine
			StartCoroutine(Kill());

		}
	}
	
	//--------------------------------------------------------------------------------------------------------------------------------
	// Kill function for destoying the boss
	//--------------------------------------------------------------------------------------------------------------------------------
	private IEnumerator Kill(){

		// The level time is saved first, at the moment of the fatal hit, before the long sequence
		// runs.
		GameManager.instance.SaveLevelTime ();

		//innitially set wasKilled to true for one shot
		wasKilled = true;

		//Stop the beaming and safe the last known beam position
		beamControllerScript.StopOnDeath ();

		//stop spawning of ordinary enemies
		spawnManagerScript.StopSpawn ();

		//move camPoint - > zooming out and providing a good view at the boss
		camScript.MoveTo (camPoint);
		
		//stop main loop
		soundScript.StopMainLoop ();

		//excecute all enemies to win the game
		foreach(GameObject enemy in GameManager.instance.GetEnemiesList()){
			// Every listed enemy must have a HealthScript. Excecute(false) spawns no player.
			enemy.GetComponent<HealthScript>().Excecute(false);
			
		}

		//save time the boss fiol should last
		var startingTime = Time.time;

		//loop until timefor fiol will exceed
		while (Time.time - startingTime < explosionDuration) {

			//Schedule Sound effect for explosion
			int randomSound = Random.Range (0, audioScrExplosions.Length);
			// The index is picked at random, so a sound that is already playing simply skips this
			// round.
			if (audioScrExplosions [randomSound].isPlaying == false) {
				audioScrExplosions [randomSound].Play ();
			}

			//Schedule a explosion effect with a random explosion from the exploPrefabs array
			int randomIndex = Random.Range(0, exploPrefabs.Length);
			
			// With a radius of 2, explosions land anywhere in a 4 × 4 square centred on the boss,
			// corners included.
			Vector2 randomPos = new Vector2(Random.Range(transform.position.x - explosionRadius, transform.position.x + explosionRadius), Random.Range(transform.position.y - explosionRadius, transform.position.y + explosionRadius));
			
			//spawning the instantiated object as a transform object
			Transform exploInScene = Instantiate(exploPrefabs[randomIndex], randomPos, Quaternion.identity) as Transform;

			//set tag to untagged to avoid destory on enemy offscreen etc.
			exploInScene.tag = "Untagged";
			
			//Shake camera and damage boss for explosion effect
			camShakeScript.Shake (0.01f, 0.5f);
			// The flash lasts 0.01 s, which is shorter than the 0.2 s between explosions, so each
			// flash is a brief blink.
			StartHitFlash (0.01f);

			//Starting credit at the end of the fiol
			if (Time.time - startingTime > 3f && sceneFadeStartet == false ) {
				// The credits start once the sequence is 3 s old, while explosions keep running
				// until explosionDuration (6 s by default).
				StartSceneFade();
			}

			//wait for little time till spawning next explosion
			yield return new WaitForSeconds (timeBetweenExplosions);
		}
	}

	/// <summary>
	/// The flag is set after the call, but the loop only checks it once per explosion tick.
	/// </summary>
	private void StartSceneFade(){
		SceneManager_Level.instance.StartCredits ("Credits");
		sceneFadeStartet = true;
	}

	//--------------------------------------------------------------------------------------------------------------------------------
	// Boss hit flash - > calls up the hit flash coroutine
	//--------------------------------------------------------------------------------------------------------------------------------
	public void StartHitFlash(float _flashDuration){
		StartCoroutine (DoHitFlash(_flashDuration));
	}
	
	//--------------------------------------------------------------------------------------------------------------------------------
	// Boss hit flash - > sets the shader white for hit duration + defined _flashDuration from above
	//--------------------------------------------------------------------------------------------------------------------------------
	private IEnumerator DoHitFlash(float _flashDuration){
		//Change Shader of enemy
		thisRenderer.material.SetFloat("_FlashAmount",1); 
		
		//Wait for flashTime to over and reverse shader
		yield return new WaitForSeconds(_flashDuration);
		thisRenderer.material.SetFloat("_FlashAmount",0);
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
