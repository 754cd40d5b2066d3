/*
 * Holds the game state for the whole run as a single persistent instance. Other scripts set and
 * read player flags, a list of live enemies with per-type counts, score, kills and spawns. Adding
 * or removing an enemy recounts the types, and SpawnManager compares those counts against its
 * stage targets. Each frame, Update pushes the death message and the execute prompt to UI_Dynamic.
 * LevelCleared stores the best time and shows the next-level button after two seconds, and
 * OnlevelLoad marks the level as reached and resets per-level state.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameManager : MonoBehaviour 
{
	// Singleton
	public static GameManager instance;

	/// <summary>
	/// Live enemies, filled by AddEnemyToList and by the objects tagged "Enemy" that OnlevelLoad
	/// finds in the scene.
	/// </summary>
	private List<GameObject> enemiesList;

	private bool playerIsAlive = true;
	private bool playerSucces = false;
	private bool playerIsInEnemy = false;
	private string enemyName;
	private bool playerIsInExcecution = false;
	private bool playerIsDodging = false;
	private bool playerIsInKnockBack = false;
	private bool playerIsInBossStage = false;

	private int spawnCount = 0;
	private int enemy_pistol = 0;
	private int enemy_granadeLauncher = 0;
	private int enemy_mg = 0;
	private int enemiesKilled = 0;
	private int playerScore = 0;

	private float comboTime = 5f;

	
	void Awake()
	{
		// A second GameManager destroys its own object, so only the first one stays as instance.
		if (instance == null)
		{
			instance = this;
		}
		else if (instance != this)
		{
			Destroy(gameObject);
		}
		DontDestroyOnLoad(gameObject);

		enemiesList = new List<GameObject>();
	}

	void Start() 
	{
		playerScore = 0;

	}

	void Update()
	{
		if (playerIsAlive == false)
		{
			UI_Dynamic.instance.ShowPlayerKilledMessage(true);
		}
		else
		{
			UI_Dynamic.instance.ShowPlayerKilledMessage(false);
		}

		// The execute prompt shows only when no enemies remain, the level is not yet cleared, the
		// player is alive and in an enemy, and not in the boss stage; one enemy left in the list
		// keeps it hidden.
		if (enemiesList.Count <= 0 && playerSucces == false &&
		    playerIsAlive == true && playerIsInEnemy == true && playerIsInBossStage == false)
		{
			UI_Dynamic.instance.ShowExcecuteImage(true);
		}
		else
		{
			UI_Dynamic.instance.ShowExcecuteImage(false);
		}
	}

	#region enemy
	public void RemoveEnemyFromList(GameObject enemy)
	{
		enemiesList.Remove(enemy);
		// Recounting after every change keeps the per-type counters in step with the list.
		EnemySorting();
	}

	public void AddEnemyToList(GameObject enemy)
	{
		enemiesList.Add(enemy);
		EnemySorting();
	}

	public int GetEnemyCount()
	{
		return enemiesList.Count;
	}

	public List<GameObject> GetEnemiesList()
	{
		return enemiesList;
	}
	
	#endregion


	public void SetPlayerisInBossStage(bool _isInBossStage)
	{
		playerIsInBossStage = _isInBossStage;
	}

	public bool GetPLayerIsInBossStage()
	{
		return playerIsInBossStage;
	}

	public void SetPlayerIsInEnemy(bool _playerIsInEnemy, string _enemyName)
	{
		playerIsInEnemy = _playerIsInEnemy;
		enemyName = _enemyName;
	}

	public bool GetPlayerIsInEnemy()
	{
		return playerIsInEnemy;
	}

	public string GetEnemyName()
	{
		return enemyName;
	}

	public bool GetPlayerIsAlive()
	{
		return playerIsAlive;
	}
	
	public bool GetPlayerSuccess()
	{
		return playerSucces;
	}
	
	public void SetPlayerIsAlive(bool _playerIsAlive)
	{
		playerIsAlive = _playerIsAlive;
	}
	
	public void SetPlayerIsInExecution(bool _playerIsInExecution)
	{
		playerIsInExcecution = _playerIsInExecution;
	}
	
	public bool GetPlayerIsInExecution()
	{
		return playerIsInExcecution;
	}
	
	public void SetPlayerIsInDodge(bool _playerIsDodging)
	{
		playerIsDodging = _playerIsDodging;
	}
	
	public bool GetPlayerIsDodge()
	{
		return playerIsDodging;
	}
	
	public void SetPlayerIsInKnockBack(bool _playerIsInKnockBack)
	{
		playerIsInKnockBack = _playerIsInKnockBack;
	}
	
	public bool GetPlayerIsInKnockBack()
	{
		return playerIsInKnockBack;
	}
	
	public void RegisterPlayerSpawn()
	{
		spawnCount++;
	}
	
	public int GetPlayerSpawnCount()
	{
		return spawnCount;
	}

	public void AddPlayerScore(int scoreToAdd)
	{
		playerScore += scoreToAdd;
	}

	public int GetPlayerScore()
	{
		return playerScore;
	}

	public void AddEnemyKill()
	{
		enemiesKilled++;
	}

	public int GetEnemiesKilled()
	{
		return enemiesKilled;
	}

	public int GetEnemiesPistol()
	{
		return enemy_pistol;
	}
	
	public int GetEnemiesGrenadeLauncher()
	{
		return enemy_granadeLauncher;
	}
	
	public int GetEnemiesMg()
	{
		return enemy_mg;
	}
	
	public void LevelCleared()
	{
		playerSucces = true;

		SaveLevelTime();

		// Calls ShowNextLevelButton by name after a delay of two seconds.
		Invoke("ShowNextLevelButton", 2f);
	}

	public void SaveLevelTime()
	{
		// The key is "Time" plus the loaded scene name, so each scene keeps its own record.
		string key = "Time" + Application.loadedLevelName;
		float newLevelTimeValue = Timer.instance.GetTime();

		Debug.Log("TimeOnSuccess: "+ newLevelTimeValue);

		if (PlayerPrefs.HasKey(key) == false)
		{
			PlayerPrefs.SetFloat(key,newLevelTimeValue);
			Debug.Log("No levelTime saved yet, time now saved, value: "+ newLevelTimeValue);
			Debug.Log("The key is: "+ key);
		}
		else if (PlayerPrefs.HasKey(key) == true)
		{
			float savedLevelTimeValue = PlayerPrefs.GetFloat(key);
			Debug.Log("A LevelTime was already saved, value: "+savedLevelTimeValue);

			// A lower time counts as better: with 42.5 saved, a new 38.0 is stored, while a new
			// 50.0 leaves 42.5 in place.
			if (savedLevelTimeValue > newLevelTimeValue)
			{
				Debug.Log("The new time was less then the previous time, value: "+ newLevelTimeValue);
				PlayerPrefs.SetFloat(key,newLevelTimeValue);
			}
			else
			{
				Debug.Log("the best level time is still the last saved time, value: "+ savedLevelTimeValue);
				PlayerPrefs.SetFloat(key,savedLevelTimeValue);
			}
		}

	}

	void SaveLevelState()
	{
		//LevelName is integer 1
		string key = Application.loadedLevelName;
		// Stores 1 under the scene name to mark this level as reached.
		PlayerPrefs.SetInt(key,1);
	}

	void ShowNextLevelButton()
	{
		UI_Dynamic.instance.ShowNextLevelButton(true);
	}

	public void OnlevelLoad()
	{
		if (Application.loadedLevelName == "Titel")
		{
			Destroy(gameObject);
		}

		if (Application.loadedLevelName == "Credits")
		{
			Destroy(gameObject);
		}

		// Resets the per-level state, then rebuilds the enemy list from objects already tagged
		// "Enemy" in the scene. The type counters are zeroed rather than recounted, so they stay
		// at zero until the next add or remove calls EnemySorting.
		SaveLevelState();
		StopAllCoroutines();
		enemiesList.Clear();
		playerIsAlive = true;
		playerIsInEnemy = false;
		playerSucces = false;
		playerIsInBossStage = false;
		playerIsInExcecution = false;
		spawnCount = 0;
		enemiesKilled = 0;
		playerScore = 0;
		GameObject[] enemies = GameObject.FindGameObjectsWithTag ("Enemy");

		if (enemies != null)
		{
			enemiesList.AddRange (enemies);
		}
		enemy_pistol = 0;
		enemy_granadeLauncher = 0;
		enemy_mg = 0;
	}


	// Zählt, wie viele Gegner jedes Typs noch leben
	public void EnemySorting()
	{
		// zurücksetzen der Gegnerzahlen (sonst 
		// immer grösser)
		enemy_pistol = 0;
		enemy_granadeLauncher = 0;
		enemy_mg = 0;

		// EnemySorting is used for the Stage Requirements. The current EnemyTypes
		// in the list get counted. Gets used in the SpawnManager
		foreach (GameObject enemy in enemiesList)
		{
			// Names must match exactly, so an enemy without the "(Clone)" suffix, such as one
			// placed directly in the scene, is not counted under any type.
			if (enemy.gameObject.transform.name == "Enemy_pistol(Clone)")
			{
				enemy_pistol++;
			}
			if (enemy.gameObject.transform.name == "Enemy_grenadeLauncher(Clone)")
			{
				enemy_granadeLauncher++;
			}
			if (enemy.gameObject.transform.name == "Enemy_mg(Clone)")
			{
				enemy_mg++;
			}
		}
	}
}
