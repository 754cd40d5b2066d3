using UnityEngine;
using System.Collections;

/// <summary>
/// Für jede Stage muss ein StageRequ eingerichtet sein, welcher folgende 
/// Angaben enthält:
/// 
/// - Die Lebensenergie des Bosses in Prozent, ab welcher die Stage gilt.
/// - Die Anzahl Pistol-Gegner, welche in den aktuellen Level vom Spiel gespawnt 
/// werden soll.
/// - Die Anzahl MG-Gegner, welche in den aktuellen Level vom Spiel gespawnt 
/// werden soll.
/// - Die Anzahl GrenadeLauncher-Gegner, welche in den aktuellen Level vom 
/// Spiel gespawnt werden soll.
/// </summary>

[System.Serializable]
public class StageRequ
{
	/// <summary>
	/// Boss health percentage that marks this stage, compared against 0 to 100.
	/// </summary>
	public int bossHealthToEnter;
	public int enemiesPistol;
	public int enemiesMG;
	public int enemiesGrenadeLauncher;

	public StageRequ()
	{
		bossHealthToEnter = 0;
		enemiesPistol  = 0;
		enemiesMG = 0;
		enemiesGrenadeLauncher = 0;
	}

	public StageRequ(int _bossHealthToEnter, int _enemiesPistol, int _enemiesMG, int _enemiesGrenadeLauncher)
	{
		bossHealthToEnter = _bossHealthToEnter;
		enemiesPistol  = _enemiesPistol;
		enemiesMG = _enemiesMG;
		enemiesGrenadeLauncher = _enemiesGrenadeLauncher;
	}
}

/// <summary>
/// Der SpawnManager bestimmt jeden Frame anhand der Lebensenergie des Bosses 
/// die aktuelle Stage. Ist nicht jede der Bedingungen erfüllt (noch weniger 
/// Gegner als der Requirement), wird der noch fehlende Gegnertyp gespawnt.
/// </summary>

public class SpawnManager : MonoBehaviour {

	public GameObject enemy_pistol;
	public GameObject enemy_mg;
	public GameObject enemy_grenadeLauncher;
	public Transform[] spawnPoints;

	private HealthScriptBoss healthScript;

	private float currentHealth = 100;

	public float startDelay = 1f;
	public float spawnDelay = 1f;

	
	private float healthCheckTime = 0.2f;

	private bool spawningInProgress = false;

	public StageRequ stage1 = new StageRequ(0,5,0,0);
	public StageRequ stage2 = new StageRequ(75,5,0,0);
	public StageRequ stage3 = new StageRequ(50,5,0,0);
	public StageRequ stage4 = new StageRequ(25,5,0,0);
	/// <summary>
	/// Starts with all zero counts, so nothing spawns until Update picks a stage.
	/// </summary>
	private StageRequ currentStage = new StageRequ();

	private StageRequ defaultStage1 = new StageRequ();
	private StageRequ defaultStage2 = new StageRequ();
	private StageRequ defaultStage3 = new StageRequ();
	private StageRequ defaultStage4 = new StageRequ();


	void Awake()
	{
		healthScript = GetComponent<HealthScriptBoss> ();
	}

	void Start ()
	{
		StartCoroutine (DelayOnLevelStart());

		// Counts are copied field by field so ResetEnemyCount can undo the decrements from
		// CorrectEnemyCount.
		defaultStage1.enemiesPistol = stage1.enemiesPistol;
		defaultStage2.enemiesPistol = stage2.enemiesPistol;
		defaultStage3.enemiesPistol = stage3.enemiesPistol;
		defaultStage4.enemiesPistol = stage4.enemiesPistol;

		defaultStage1.enemiesMG = stage1.enemiesMG;
		defaultStage2.enemiesMG = stage2.enemiesMG;
		defaultStage3.enemiesMG = stage3.enemiesMG;
		defaultStage4.enemiesMG = stage4.enemiesMG;

		defaultStage1.enemiesGrenadeLauncher = stage1.enemiesGrenadeLauncher;
		defaultStage2.enemiesGrenadeLauncher = stage2.enemiesGrenadeLauncher;
		defaultStage3.enemiesGrenadeLauncher = stage3.enemiesGrenadeLauncher;
		defaultStage4.enemiesGrenadeLauncher = stage4.enemiesGrenadeLauncher;
	}

	void Update ()
	{
		// Health is turned into a percentage, for example 150 of 300 gives 150 divided by 3, or
		// 50.
		currentHealth = healthScript.GetCurrentHealth() / (healthScript.GetMaxHealth() / 100);

		// Je nach Lebensenergie des Bosses in Prozent wird die aktuelle Stage gesetzt
		if (currentHealth >= stage2.bossHealthToEnter) {
			currentStage = stage1;
		} 
		if(currentHealth < stage2.bossHealthToEnter && currentHealth > stage3.bossHealthToEnter){
			currentStage = stage2;
		}
		if(currentHealth < stage3.bossHealthToEnter && currentHealth > stage4.bossHealthToEnter){
			currentStage = stage3;
		}
		if(currentHealth < stage4.bossHealthToEnter){
			currentStage = stage4;
		}
	}

	IEnumerator DelayOnLevelStart()
	{
		yield return new WaitForSeconds(startDelay);
		StartCoroutine(Stage_Manager());
	}
	/// <summary>
	/// Level Manager ist eine Permanente Funktion, welche die Gegnerzahl checkt
	/// und überprüft ob noch der Spieler noch lebt.
	/// Ist der Spieler noch am leben, und die Anzahl der Gegner auf dem Feld ist
	/// der gegebene "Request", dann wird der jeweilige Gegnertyp gespawnt.
	/// </summary>

	IEnumerator Stage_Manager()
	{
		// Only one spawn runs at a time; the flag blocks the others until SpawnEnemy finishes, and
		// pistols are checked first.
		if (GameManager.instance.GetPlayerIsAlive() == true)
		{
			// Regelkreis checkt dauernd die Anzahl der Gegner im Level
			if (GameManager.instance.GetEnemiesPistol() < currentStage.enemiesPistol && spawningInProgress == false)
			{
				// Spawnt die erlaubten EnemyTypes
				StartCoroutine(SpawnEnemy(enemy_pistol));
				spawningInProgress = true;
			}
			if (GameManager.instance.GetEnemiesGrenadeLauncher() < currentStage.enemiesGrenadeLauncher && spawningInProgress == false)
			{
				StartCoroutine(SpawnEnemy(enemy_grenadeLauncher));
				spawningInProgress = true;
			}
			if (GameManager.instance.GetEnemiesMg() < currentStage.enemiesMG && spawningInProgress == false)
			{
				StartCoroutine(SpawnEnemy(enemy_mg));
				spawningInProgress = true;
			}
		}
		yield return new WaitForSeconds(healthCheckTime);
		// The manager reschedules itself every 0.2 seconds, forming a loop that only StopSpawn
		// ends.
		StartCoroutine(Stage_Manager());
	}
	
	/// <summary>
	/// Spawn Enemy spawnt einen Gegner auf dem Feld, wobei der Gegnertyp als 
	/// Prefab in den Hierachie im Publik GameObject "enemy" eingegeben werden 
	/// muss.
	/// Die Anzahl der Gegner, welche gespawnt werden soll, kommt aus der 
	/// aktuellen Stage.
	/// </summary>
	
	IEnumerator SpawnEnemy(GameObject enemy)
	{
		yield return new WaitForSeconds(spawnDelay);
		// With an empty array Random.Range returns 0 and indexing still fails, since only null is
		// caught here.
		if (spawnPoints == null)
		{
			Debug.LogError("No spawnpoints attached!");
		}
		else
		{
			int randomIndex = Random.Range (0, spawnPoints.Length);
			GameObject enemyInstance = Instantiate (enemy, spawnPoints[randomIndex].position, Quaternion.identity) as GameObject;
			if (enemyInstance == null)
			{
				Debug.LogError("The spawned enemy is null!!");
			}
			// Registering the enemy updates the per type counts the stage checks compare against.
			GameManager.instance.AddEnemyToList(enemyInstance);
		}
		// Clearing the flag after the delay allows the next missing enemy to be spawned.
		spawningInProgress = false;
	}
	public void StopSpawn()
	{
		// Wenn der Spieler Stirbt, soll der SpawnManager das Spawnen von 
		// Gegnern unterbrechen.
		StopAllCoroutines();
	}

	/// <summary>
	/// Lowers every stage's quota by one for the enemy type the player is inside, matched by clone
	/// name, so it is not replaced.
	/// </summary>
	public void CorrectEnemyCount()
	{
		Debug.Log ("CorrectEnemyCount");
		// Stage Exception
		if (GameManager.instance.GetEnemyName () == "Enemy_pistol(Clone)") 
		{
			stage1.enemiesPistol -= 1;
			stage2.enemiesPistol -= 1;
			stage3.enemiesPistol -= 1;
			stage4.enemiesPistol -= 1;
		}
		if (GameManager.instance.GetEnemyName () == "Enemy_mg(Clone)") 
		{
			stage1.enemiesMG -= 1;
			stage2.enemiesMG -= 1;
			stage3.enemiesMG -= 1;
			stage4.enemiesMG -= 1;
		} 
		if (GameManager.instance.GetEnemyName () == "Enemy_grenadeLauncher(Clone)") 
		{
			stage1.enemiesGrenadeLauncher -= 1;
			stage2.enemiesGrenadeLauncher -= 1;
			stage3.enemiesGrenadeLauncher -= 1;
			stage4.enemiesGrenadeLauncher -= 1;
		}

	}

	/// <summary>
	/// Restores the quotas captured in Start.
	/// </summary>
	public void ResetEnemyCount()
	{
		Debug.Log ("ResetEnemyCount");
		stage1.enemiesPistol = defaultStage1.enemiesPistol;
		stage2.enemiesPistol = defaultStage2.enemiesPistol;
		stage3.enemiesPistol = defaultStage3.enemiesPistol;
		stage4.enemiesPistol = defaultStage4.enemiesPistol;

		stage1.enemiesMG = defaultStage1.enemiesMG;
		stage2.enemiesMG = defaultStage2.enemiesMG;
		stage3.enemiesMG = defaultStage3.enemiesMG;
		stage4.enemiesMG = defaultStage4.enemiesMG;

		stage1.enemiesGrenadeLauncher = defaultStage1.enemiesGrenadeLauncher;
		stage2.enemiesGrenadeLauncher = defaultStage2.enemiesGrenadeLauncher;
		stage3.enemiesGrenadeLauncher = defaultStage3.enemiesGrenadeLauncher;
		stage4.enemiesGrenadeLauncher = defaultStage4.enemiesGrenadeLauncher;
	}
}
