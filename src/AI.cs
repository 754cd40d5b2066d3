/*
 * Drives an enemy that finds the object tagged "Player", keeps a cached distance to it, walks
 * toward it inside a follow band and shoots while halting inside a closer band. TargetSearching
 * polls for the player every half second and, once it finds one, starts DistanceUpdate, which
 * refreshes the distance every 0.3 s by restarting itself. Update only reads that cached value.
 * Whenever the target is gone or no longer tagged "Player", Update and DistanceUpdate both fall
 * back to searching.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(PolyNavAgent))]
[RequireComponent(typeof(Shots))]
public class AI : MonoBehaviour
{
	private PolyNavAgent polyNavAgentScript;

	private Shots shotsScript;
	
	private Movement movementScript;
	
	private Transform target;
	/// <summary>
	/// Cached value, so the bands in Update can lag the real distance by up to distanceUpdateRate.
	/// </summary>
	private float distance;
	
	private bool searchingForTarget;
	
	public bool canFollow = true;

	private float distanceUpdateRate = 0.3f;
	public float maxDistanceToShoot = 0.3f;
	public float minDistanceToShoot = 0.1f;
	public float minDistanceToFollow = 0.4f;
	public float maxDistanceToFollow = 1f;
	private float targetUpdateRate = 0.5f;
	
	void  Awake  (){
		polyNavAgentScript = GetComponent<PolyNavAgent>();
		shotsScript = GetComponent<Shots>();
		movementScript = GetComponent <Movement>();
	}
	
	void  Start  (){
		if (target == null || target.tag != "Player") {
			if (!searchingForTarget) {
				StartCoroutine (TargetSearching (  ));
			}
		} else {
			StartCoroutine(DistanceUpdate());
		}
	}


	void  OnDisable  (){
		StopAllCoroutines ();
	}
	
	private  IEnumerator  TargetSearching  (){
		if (!searchingForTarget) {
			searchingForTarget = true;
			GameObject sResult = GameObject.FindGameObjectWithTag ("Player");
			if (sResult == null) {
				searchingForTarget = false;
				polyNavAgentScript.CanMove (false);
				yield return new WaitForSeconds (targetUpdateRate);
				StartCoroutine(TargetSearching());
			} else {
				target = sResult.transform;
				polyNavAgentScript.CanMove(true);
				searchingForTarget = false;
				StartCoroutine (DistanceUpdate ());
				yield break;
			}
		}
	}
	
	IEnumerator  DistanceUpdate  (){
		if (target == null || target.tag != "Player")
		{
			if (!searchingForTarget)
			{
				StartCoroutine (TargetSearching());
			}
			yield break;
		}
		distance = Vector2.Distance (transform.position, target.position);
		yield return new WaitForSeconds (distanceUpdateRate);
		StartCoroutine (DistanceUpdate());
	}
	
	void  Update  (){
		if (target == null|| target.tag != "Player")
		{
			if (!searchingForTarget)
			{
				StartCoroutine (TargetSearching());
			}
			return;
		}
		
		//the two if helps that the npc don't collide with the player if within the min distance to move-radius
			
		
			
		if (GameManager.instance.GetPlayerIsAlive()) {
			// With the default values, a distance of 0.6 sets a new destination; 0.2 does not, but
			// falls in the shooting band below.
			if (distance <= maxDistanceToFollow && distance >= minDistanceToFollow && canFollow) {
				polyNavAgentScript.SetDestination (target.position);
				
			} 
						
			if (distance <= maxDistanceToShoot && distance >= minDistanceToShoot) {
				shotsScript.Shoot (false);
				polyNavAgentScript.CanMove (false);
			} else {
				// Between the bands, e.g. 0.35 with the defaults, movement is allowed but no new
				// destination is set.
				polyNavAgentScript.CanMove(true);
			}
		} else {
			polyNavAgentScript.CanMove (false);
			return;
		}
	}
}
