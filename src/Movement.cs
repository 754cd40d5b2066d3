/*
 * Drives a Rigidbody2D from horizontal and vertical input values that other scripts set. The input
 * is scaled by speed and applied in FixedUpdate unless movement is blocked. It also feeds the
 * animator a walking value and loops a step sound while the body moves.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Rigidbody2D))]
public class Movement : MonoBehaviour 
{
	
	private Rigidbody2D thisRigidbody;
	private float defaultSpeed;

	public float speed = 1f;
	private float hInput;
	private float zInput;


	private Vector2 movement;

	private Animator anim;
	//Mit dieser Variablen luegt man den Spieler an, dass er in die richtige Richtung laeuft.
	//Damit wird ausserdem der Idle-State vom Movement gelassen
	private float isWalking;
	private bool canMove = true;

	public AudioSource audioScr;
	public float stepSoundSpeed = 0.5f;
	private bool isPlaying;

	
	void Awake()
	{
		if (GetComponent<Animator>() != null) {
			anim = GetComponent<Animator>();
		} else {
			anim = GetComponentInChildren<Animator>();
		} 

		thisRigidbody = GetComponent<Rigidbody2D>();
	}

	void Start ()
	{
		// The speed at Start is the value SetDefaultSpeed restores after boosts.
		defaultSpeed = speed;

		StartCoroutine(MovementSound());
	}

	void Update ()
	{
		movement = new Vector2(hInput*speed, zInput*speed);
		
		// Wenn hInput gleich 0, wird isWalking dem zInput gleichgesetzt
		if (hInput == 0f) 
		{
			// Horizontal input wins when it is nonzero; with hInput 0 and zInput -0.7, the
			// animator gets 0.7.
			isWalking = zInput;
		}
		else 
		{
			isWalking = hInput;
		}

		if (GameManager.instance.GetPlayerIsInExecution() == true)
		{
			isWalking = 0;
		}

		// Aber in Abhaengigkeit vom kleinsten Input (Richtung und nicht 0/1/-1)
		anim.SetFloat("isWalking", Mathf.Abs(isWalking));
	}

	IEnumerator MovementSound()
	{
		// Plays one step every stepSoundSpeed seconds while the body moves, then waits a frame and
		// starts itself again, so it keeps polling.
		while (thisRigidbody.velocity != Vector2.zero && isPlaying == false)
		{
			if (audioScr != null)
			{
				audioScr.Play();
			}
			isPlaying = true;
			yield return new WaitForSeconds(stepSoundSpeed);
			isPlaying = false;
		}
		yield return new WaitForEndOfFrame();
		StartCoroutine(MovementSound());
	}
	
	void FixedUpdate()
	{
	
		if (canMove == true)
		{
			thisRigidbody.velocity = movement;
		}
		
	}
	
	public void SetHorizontalInput(float input)
	{
		hInput = input;
	}
	
	public void SetVerticalInput(float input)
	{
		zInput = input;
	}
	
	public void SetMovement(Vector2 _movement)
	{
		// Update rebuilds movement from the inputs every frame, so a vector set here lasts only
		// until the next Update.
		movement = _movement;
	}
	
	public void SpeedBoost(float factor)
	{
		// Factors compound: two boosts of 2 give four times the speed until SetDefaultSpeed is
		// called.
		speed *= factor;
	}
	
	public void SetDefaultSpeed()
	{
		speed = defaultSpeed;
	}

	public void SetCanMove(bool _canMove)
	{
		canMove = _canMove;
		if (_canMove == false)
		{
			// Zeroes velocity at once, because FixedUpdate stops writing it while canMove is
			// false.
			thisRigidbody.velocity = new Vector2(0,0);
		}
	}
	
}
