/*
 * Moves the camera smoothly toward the "CamPoint" child of the player and snaps the result to
 * whole screen pixels. Until that child is found, TargetSearching retries every half second and
 * Update does nothing else. MoveTo swaps in another target with slower smoothing for twenty
 * seconds through StayAt, and lockCamera freezes the camera in place. ResetTarget points it at
 * another object's CamPoint.
 */
using UnityEngine;
using System.Collections;

public class Camera2DFollow : MonoBehaviour {

	private bool lockCam;
	private bool movingTo;
	private Transform moveToTarget;

	public Transform target;
	private float targetUpdateRate = 0.5f;
	private bool isTargetSearching;

	private Vector3 currentVelocity = Vector3.zero;
	public float smoothTime = 0.2f;
	private float defaultZValue;
	public Camera mainCam; 

	void Start () {
		// Reapplied after every snap, so the camera keeps this depth whatever the target's z is.
		defaultZValue = transform.position.z;
		if (mainCam == null) {
			mainCam = Camera.main;	
		}
		if (target == null) {
			if (!isTargetSearching) {
				StartCoroutine (TargetSearching (  ));
			}
			return;
		}
	

	}

	private IEnumerator TargetSearching ()
	{
		if (!isTargetSearching) {
			isTargetSearching = true;
			GameObject sResult = GameObject.FindGameObjectWithTag("Player");
			if (sResult == null) {
				
				isTargetSearching = false;
				yield return new WaitForSeconds (targetUpdateRate);
				StartCoroutine(TargetSearching());
				yield break;
			}
			
			target = sResult.transform.FindChild ("CamPoint");
			if (target == null) {
				isTargetSearching = false;
				yield return new WaitForSeconds (targetUpdateRate);
				StartCoroutine(TargetSearching());
				yield break;
			}
			
			isTargetSearching = false;
			yield break;
		}
	}
	void Update () {
		if (target == null) {
			if (!isTargetSearching) {
				StartCoroutine (TargetSearching (  ));
			}
			return;
			
		}
		
		Vector3 tempPos = transform.position;
		if (!lockCam) {
			
			if (!movingTo) {
				transform.position = Vector3.SmoothDamp(transform.position, target.position, ref currentVelocity, smoothTime);
				Vector3 pixelPosition = new Vector3(RoundToNearestPixel(transform.position.x, mainCam), RoundToNearestPixel(transform.position.y, mainCam), defaultZValue);
				transform.position = pixelPosition;
			} else {
				// Moving to a MoveTo target uses slower 0.9 s smoothing, until the timer that MoveTo
				// starts ends the move 20 s later.
				transform.position = Vector3.SmoothDamp(transform.position, moveToTarget.position, ref currentVelocity, 0.9f);
				Vector3 pixelPosition = new Vector3(RoundToNearestPixel(transform.position.x, mainCam), RoundToNearestPixel(transform.position.y, mainCam), defaultZValue);
				transform.position = pixelPosition;
				lockCam = false;
		        	
			}
		} else {
			// tempPos was read before any change, so a locked camera stays where it is.
			transform.position = tempPos;
		}
	}

	/// <summary>
	/// Converts units to pixels from the orthographic view height, rounds, then converts back. With
	/// a 1080-pixel screen and size 5, one unit is 108 pixels, so 1.234 becomes 133.27, rounds to
	/// 133 and returns about 1.2315.
	/// </summary>
	public float RoundToNearestPixel(float unityUnits, Camera viewingCamera) {
		float valueInPixels = (Screen.height / (viewingCamera.orthographicSize * 2)) * unityUnits;
		valueInPixels = Mathf.Round(valueInPixels);
		float roundedUnityUnits = valueInPixels / (Screen.height / (viewingCamera.orthographicSize * 2));
		return roundedUnityUnits;
	}

	public void lockCamera(bool isLocked)
	{
		lockCam = isLocked;
	}

	public void ResetTarget(GameObject targetObj)
	{
		Transform camPointTemp = targetObj.transform.FindChild("CamPoint");
		if (camPointTemp == null) {
			Debug.LogError("no camPoint found on target reset");
		} else {
			target = camPointTemp;
		}
	}

	/// <summary>
	/// Calling this again during a move starts a second StayAt, and whichever timer finishes first
	/// ends the move.
	/// </summary>
	public void MoveTo(GameObject target)
	{
		movingTo = true;
		moveToTarget = target.transform;
		StartCoroutine(StayAt(20f));
	}

	private IEnumerator StayAt(float _duration)
	{
		yield return new WaitForSeconds(_duration);
		movingTo = false;
	}
}
