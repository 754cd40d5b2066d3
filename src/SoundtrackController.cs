using UnityEngine;

/// <summary>
/// Plays the level's main loop. Sits on the scene's "Camera" object, where HealthScript,
/// HealthScriptBoss and UI_Dynamic look it up.
/// </summary>
public class SoundtrackController : MonoBehaviour {

	//Inspector
	public AudioSource mainLoop;

	void Start () {
		if (mainLoop != null) {
			mainLoop.Play();
		}
	}

	public void PauseMainLoop () {
		if (mainLoop != null) {
			mainLoop.Pause();
		}
	}

	public void UnpauseMainLoop () {
		if (mainLoop != null) {
			mainLoop.UnPause();
		}
	}

	public void StopMainLoop () {
		if (mainLoop != null) {
			mainLoop.Stop();
		}
	}
}
