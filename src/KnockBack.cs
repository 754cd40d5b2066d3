using UnityEngine;
using System.Collections;

/// <summary>
/// Pushes a freshly spawned player away from the body it left. Movement is blocked during the
/// push, and afterwards the player goes from the "Invincible" layer back to "Player".
/// </summary>
[RequireComponent(typeof(Rigidbody2D))]
public class KnockBack : MonoBehaviour {

	//Inspector
	public float force = 3f; // impulse, so a mass of 1 starts at 3 units per second
	public float time = 0.3f; // seconds of scaled time before the player can move again

	private Movement movementScript;
	private Rigidbody2D thisRigidbody;

	/// <summary>
	/// StateSwitch calls StartKnockback right after Instantiate, before Start, so the components
	/// are fetched here.
	/// </summary>
	void Awake () {
		movementScript = GetComponent<Movement>();
		thisRigidbody = GetComponent<Rigidbody2D>();
	}

	public void StartKnockback (Vector3 direction) {
		StartCoroutine(DoKnockback(direction));
	}

	IEnumerator DoKnockback (Vector3 direction) {
		// Blocked first, because SetCanMove(false) clears the velocity.
		movementScript.SetCanMove(false);

		thisRigidbody.AddForce(direction * force, ForceMode2D.Impulse);

		yield return new WaitForSeconds(time);

		movementScript.SetCanMove(true);

		gameObject.layer = LayerMask.NameToLayer("Player");
	}
}
