using UnityEngine;

/// <summary>
/// Fires the body's weapon while the left mouse button is held. StateSwitch enables it only while
/// the body is possessed and applies the two factors to Shots.
/// </summary>
public class PlayerInputShooting : MonoBehaviour {

	//Inspector
	public float shotSpeedfactor = 1.5f; // multiplies the shot speed
	public float shotRateFactor = 0.5f; // multiplies the cooldown between shots, so below 1 fires faster

	private Shots shotsScript;

	void Awake () {
		shotsScript = GetComponent<Shots>();
	}

	void Update () {
		// Called every frame while held; Shots keeps its own cooldown.
		if (Input.GetMouseButton(0)) {
			shotsScript.Shoot(true);
		}
	}
}
