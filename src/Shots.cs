/*
 * Fires the weapon of the player or an enemy according to enemyType: a single bullet, a
 * four-bullet burst or a grenade. Shoot gates firing on a cooldown and starts the matching
 * coroutine. That coroutine spawns the projectile at shotPosition, aimed by the child
 * Enemy_Standard_Weapon, pushes the body back and sets the projectile's layer by shooter. It also
 * shakes the camera for the input-driven player. Update runs a one-frame muzzle flash, and each
 * coroutine keeps isShooting true for its length before calling CanMove(true) on the PolyNavAgent.
 */
using UnityEngine;
using System.Collections;

public class Shots : MonoBehaviour
{
	public enum EnemyType
	{
		Pistol,
		Mg,
		GranateLauncher,
	}

	public EnemyType enemyType;

	private bool isShooting;
	/// <summary>
	/// Seconds added to the cooldown per shot, so smaller values fire faster.
	/// </summary>
	public float shootingRate = 0.25f;

	public Transform shotPrefab;
	public Transform grenadePrefab;
	public Transform shotPosition;
	private Transform shotInstance;

	private bool isPlayer;
	public float shotSpeed; 
	private float defaultShotSpeed;
	private float defaultShootingRate;

	private float cooldown;

	private Enemy_Standard_Weapon weaponScript;
	private Vector2 direction;
	private PlayerInputShooting playerInputShootingScript;
	private CameraShake camShakeScript;

	private SpriteRenderer muzzleFlashRenderer;

	private PolyNavAgent polyNavScript;

	private Rigidbody2D thisRigidbody;

	public float shakeAmount = 0.007f;
	public float shakeDuration = 0.1f;
	public float recoilValue = 10f;

	public AudioSource audioScrShoot;
	private int framesGoneSinceflash;
	private bool canFlash;

	void Awake()
	{
		weaponScript = GetComponentInChildren<Enemy_Standard_Weapon>();
		playerInputShootingScript = GetComponent<PlayerInputShooting>();
		camShakeScript = Camera.main.GetComponent<CameraShake>();
		polyNavScript = GetComponent<PolyNavAgent>();
		thisRigidbody = GetComponent<Rigidbody2D>();

		// Searches every child, including this object itself, for the one named "MuzzleFlash"; if
		// several match, the last one wins.
		Transform[] childs = GetComponentsInChildren<Transform>();
		foreach (Transform child in childs)
		{
			if (child.name == "MuzzleFlash")
			{
				muzzleFlashRenderer = child.gameObject.GetComponent<SpriteRenderer>();
			}

		}

	}

	void Start ()
	{	
		// Half a second must pass before the first shot.
		cooldown = 0.5f;

		// The values captured here are what the SetDefault methods restore.
		defaultShotSpeed = shotSpeed;
		defaultShootingRate = shootingRate;
	}

	void Update ()
	{
		if (cooldown > 0)
		{
			cooldown -= Time.deltaTime;
		}

		if (canFlash == true)
		{
			// The flash lasts one frame: the first Update enables it, and the next hides it and
			// clears the request.
			if (framesGoneSinceflash == 0)
			{
				muzzleFlashRenderer.enabled = true;
				framesGoneSinceflash += 1;
			}
			else
			{
				muzzleFlashRenderer.enabled = false;
				canFlash = false;
				framesGoneSinceflash = 0;
			}
		}
	}

	public void Shoot(bool _isPlayer)
	{
		isPlayer = _isPlayer;

		if (cooldown <= 0)
		{
			if (enemyType == EnemyType.Pistol)
			{
				StartCoroutine(ShootEnemyType_Pistol());
			}
			if (enemyType == EnemyType.Mg)
			{
				StartCoroutine(ShootEnemyType_Mg());
			}
			if (enemyType == EnemyType.GranateLauncher)
			{
				StartCoroutine(ShootEnemyType_GrenadeLauncher());
			}
			// Adding instead of setting keeps any overshoot: a cooldown at -0.02 becomes 0.23 with
			// a rate of 0.25.
			cooldown += shootingRate;
		}
	}
	
	IEnumerator ShootEnemyType_Pistol()
	{
		isShooting = true;

		if (audioScrShoot != null)
		{
			audioScrShoot.Play();
		}

		// Zeig einen Mündungsfeuer-GFX
		DoMuzzleFlash();

		// Feuere einen Schuss ab
		shotInstance = Instantiate(shotPrefab, shotPosition.position, Quaternion.identity) as Transform;

		shotInstance.GetComponent<ShotsMovement>().SetShotDirection(weaponScript.GetDirection());
		shotInstance.GetComponent<ShotsMovement>().SetShotSpeed(shotSpeed);
		
		shotInstance.transform.rotation = weaponScript.GetRotation();

		// Recoil pushes opposite to the aim direction, scaled by recoilValue.
		thisRigidbody.AddForce(weaponScript.GetDirection() * -1 * recoilValue);

		// Runs after spawning because it changes the layer of shotInstance.
		DoLayerAdaptation();

		// Beginne einen Shake, falls es der Input-fähige Spieler ist
		if (playerInputShootingScript.enabled == true)
		{
			camShakeScript.Shake(shakeAmount, shakeDuration);
		}

		// isShooting stays true for half a second after the shot.
		yield return new WaitForSeconds(0.5f);

		isShooting = false;
		polyNavScript.CanMove(true);
	}

	IEnumerator ShootEnemyType_Mg()
	{
		int i = 0;

		isShooting = true;

		// Runs for i from 0 to 3, so four bullets 0.15 seconds apart, then a half-second pause.
		while (i <= 3)
		{
			if (audioScrShoot != null)
			{
				audioScrShoot.Play();
			}
			
			// Zeig einen Mündungsfeuer-GFX

			DoMuzzleFlash();
			
			// Feuere einen Schuss ab
			shotInstance = Instantiate(shotPrefab, shotPosition.position, Quaternion.identity) as Transform;
			
			shotInstance.GetComponent<ShotsMovement>().SetShotDirection(weaponScript.GetDirection());
			shotInstance.GetComponent<ShotsMovement>().SetShotSpeed(shotSpeed);
			shotInstance.transform.rotation = weaponScript.GetRotation();

			thisRigidbody.AddForce(weaponScript.GetDirection() * -1 * recoilValue);

			i += 1;
			
			DoLayerAdaptation();

			// Beginne einen Shake, falls es der Input-fähige Spieler ist
			if (playerInputShootingScript.enabled == true)
			{
				// The burst uses fixed shake values rather than shakeAmount and shakeDuration.
				camShakeScript.Shake(0.009f, 0.1f);
			}

			yield return new WaitForSeconds(0.15f);
		}
		yield return new WaitForSeconds(0.5f);

		polyNavScript.CanMove(true);
		isShooting = false;
	}

	IEnumerator ShootEnemyType_GrenadeLauncher()
	{
		isShooting = true;

		// Lass es knallen wenn ein input kommt
		if (audioScrShoot != null)
		{
			audioScrShoot.Play();
		}

		// Feuere einen Schuss ab
		shotInstance = Instantiate(grenadePrefab, shotPosition.position, Quaternion.identity) as Transform;
		
		// Grenades get direction and speed together through GrenadeMovement, and they show no
		// muzzle flash.
		shotInstance.GetComponent<GrenadeMovement>().StartGrenadeMovement(weaponScript.GetDirection(), shotSpeed);

		shotInstance.transform.rotation = weaponScript.GetRotation();
		thisRigidbody.AddForce(weaponScript.GetDirection() * -1 * recoilValue);

		DoLayerAdaptation();

		// Beginne einen Shake, falls es der Input-fähige Spieler ist
		if (playerInputShootingScript.enabled == true)
		{
			camShakeScript.Shake(shakeAmount, shakeDuration);
		}
		
		yield return new WaitForSeconds(0.5f);
		
		isShooting = false;
		polyNavScript.CanMove(true);
	}

	private void DoMuzzleFlash()
	{
		canFlash = true;
	}

	/// <summary>
	/// Depending on who fired, bullets have their own layer set, while grenades pass the layer name
	/// on for their explosion.
	/// </summary>
	private void DoLayerAdaptation()
	{
		if (isPlayer == true)
		{
			if (enemyType == EnemyType.Pistol || enemyType == EnemyType.Mg)
			{
				shotInstance.gameObject.layer = LayerMask.NameToLayer("ShotsPlayer");
			}
			else if (enemyType == EnemyType.GranateLauncher)
			{
				shotInstance.GetComponent<Grenade>().SetExplosionLayer("ShotsPlayer");
			}
		}
		else
		{
			if (enemyType == EnemyType.Pistol || enemyType == EnemyType.Mg)
			{
				shotInstance.gameObject.layer = LayerMask.NameToLayer("ShotsEnemy");
			}
			else if (enemyType == EnemyType.GranateLauncher)
			{
				shotInstance.GetComponent<Grenade>().SetExplosionLayer("ShotsEnemy");
			}
		}
	}

	public void IncreaseShotSpeed(float factor)
	{
		shotSpeed *= factor;
	}

	/// <summary>
	/// Multiplies the interval, so a factor of 0.5 halves the time between shots.
	/// </summary>
	public void IncreaseShootingRate(float factor)
	{
		shootingRate *= factor;
	}

	public void SetDefaultShotSpeed()
	{
		shotSpeed = defaultShotSpeed;
	}

	public void SetDefaultShootingRate()
	{
		shootingRate = defaultShootingRate;
	}
	
	public bool IsShooting()
	{
		return isShooting;
	}

	/// <summary>
	/// Lets the next Shoot call fire immediately.
	/// </summary>
	public void ResetCooldown()
	{
		cooldown = 0f;
	}
}
