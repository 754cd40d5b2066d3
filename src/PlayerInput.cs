using UnityEngine;

/// <summary>
/// Hands the keyboard and mouse to the body it sits on. On a possessed enemy body (one with a
/// StateSwitch) the right mouse button leaves it and Space executes it once the level is clear.
/// </summary>
public class PlayerInput : MonoBehaviour {

	//Inspector
	public float speedFactor = 1.5f; // StateSwitch boosts the body's Movement with this on take-over

	private Movement movementScript;
	private StateSwitch stateSwitchScript;
	private HealthScript healthScript;
	private DurationBar durationBarScript;

	void Awake () {
		movementScript = GetComponent<Movement>();

		// Only enemy bodies have a StateSwitch; on the player prefab it stays null.
		stateSwitchScript = GetComponent<StateSwitch>();

		healthScript = GetComponent<HealthScript>();

		// The bar sits on a child canvas and may be missing on the player prefab.
		durationBarScript = GetComponentInChildren<DurationBar>();
	}

	/// <summary>
	/// Runs on take-over, when StateSwitch enables this script, and restarts the body's bar.
	/// </summary>
	void OnEnable () {
		if (durationBarScript != null) {
			durationBarScript.resetDuration();
		}
	}

	void Update () {
		movementScript.SetHorizontalInput(Input.GetAxisRaw("Horizontal"));
		movementScript.SetVerticalInput(Input.GetAxisRaw("Vertical"));

		if (stateSwitchScript == null) {
			return;
		}

		// No leaving while the body is being executed, or the execution would spawn a second
		// player.
		if (Input.GetMouseButtonDown(1) && GameManager.instance.GetPlayerIsInExecution() == false) {
			// DoLeave disables this script, so nothing else runs on this body this frame.
			stateSwitchScript.DoLeave(false, Vector3.zero);
		}
		// The same conditions as GameManager's execute prompt. LevelCleared sets the success
		// flag, so a second press does nothing.
		else if (Input.GetKeyDown(KeyCode.Space) && GameManager.instance.GetEnemyCount() <= 0 &&
		         GameManager.instance.GetPlayerIsAlive() == true && GameManager.instance.GetPlayerIsInEnemy() == true &&
		         GameManager.instance.GetPlayerSuccess() == false && GameManager.instance.GetPLayerIsInBossStage() == false) {
			healthScript.Excecute(true);
			GameManager.instance.LevelCleared();
		}
	}

	/// <summary>
	/// Clears the input so a left body does not keep walking on the last input.
	/// </summary>
	void OnDisable () {
		movementScript.SetHorizontalInput(0);
		movementScript.SetVerticalInput(0);
	}
}
