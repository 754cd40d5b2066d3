using UnityEngine;

/// <summary>
/// Counts the current level's time from its start until Stop. Not kept across loads: Loader
/// spawns a new one for each level.
/// </summary>
public class Timer : MonoBehaviour {

	public static Timer instance;

	private float time;
	private bool isRunning = true;

	void Awake () {
		instance = this;
	}

	void Update () {
		// Scaled time, so slow motion slows the clock too.
		if (isRunning) {
			time += Time.deltaTime;
		}
	}

	/// <summary>
	/// Freezes the time; UI_Static calls it every frame once the player died or succeeded.
	/// </summary>
	public void Stop () {
		isRunning = false;
	}

	public float GetTime () {
		return time;
	}

	// Whole minutes, e.g. 125.7 s gives 2.
	public float GetMinutes () {
		return Mathf.FloorToInt(time / 60);
	}

	// Whole seconds within the minute, e.g. 125.7 s gives 5.
	public float GetSeconds () {
		return Mathf.FloorToInt(time % 60);
	}
}
