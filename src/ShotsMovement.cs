/*
 * Moves a shot at constant speed along a set direction by rewriting its Rigidbody2D velocity each
 * physics step.
 */
using UnityEngine;

public class ShotsMovement : MonoBehaviour {

	private Rigidbody2D rb;
	private float shotSpeed;
	private Vector2 direction;

	void Awake () {

		rb = GetComponent<Rigidbody2D>();
	}
	void FixedUpdate () {

		// Normalizing makes the direction's length irrelevant, and a zero direction leaves the
		// shot still.
		rb.velocity = ( direction.normalized * shotSpeed );
	}

	public void SetShotDirection(Vector3 _direction)
	{
		direction = _direction;
	}

	public void SetShotSpeed(float speed)
	{
		shotSpeed = speed;
	}

	public Vector2 GetDirection()
	{
		return direction.normalized;
	}

}
