/*
 * Shakes a camera by nudging it at random every 0.005 s for a set time, then puts it back at local
 * (0, 0, -10). Calls made while a shake runs are ignored.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour {

	public Camera cam;

	private float shakeAmount;

	private bool isShaking;
	
	
	void Awake () {
		if (cam == null) {
			cam = Camera.main;
		}
	}
	
	public void Shake(float shakeAm, float shakeDur){
		if (!isShaking) {
			isShaking = true;
			shakeAmount = shakeAm;
			InvokeRepeating("DoShake", 0f, 0.005f);
			Invoke("StopShake",shakeDur);
		}
	}
	
	void DoShake(){
		if(shakeAmount > 0) {
			Vector3 camPos = cam.transform.position;
			// Offsets lie in [-shakeAmount, shakeAmount] and add to the current position, so they
			// build up until StopShake resets it.
			float shakeAmountX = Random.value * shakeAmount*2-shakeAmount;
			float shakeAmountY = Random.value * shakeAmount*2-shakeAmount;
			camPos.x += shakeAmountX;
			camPos.y += shakeAmountY;
			cam.transform.position = camPos;
		}
	}
	
	void StopShake(){
		CancelInvoke("DoShake");
		isShaking = false;
		cam.transform.localPosition = new Vector3(0, 0, -10);
	}
}
