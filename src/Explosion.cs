/*
 * Plays a burst of explosions around this object for a given time, then destroys the object once
 * its sound finishes. StartExplosion runs DoExplosion, which spawns a random prefab at a random
 * nearby point each interval, optionally on a named layer, and asks the camera to shake.
 */
using UnityEngine;
using System.Collections;

public class Explosion : MonoBehaviour {
	
	private float camShakeDuration;

	public Transform[] exploPrefabs;	
	private string explosionLayer;
	private CameraShake camShakeScript;

	public float timeBetweenExplosions = 0.5f;
	public float camShakeAmount = 0.5f;
	public AudioSource audioScrExplosion;

	void Awake () {
		camShakeScript = Camera.main.GetComponent<CameraShake>();
	}
	
	public void StartExplosion (float _duration, float _radius, string _explosionLayer) {
		StartCoroutine( DoExplosion(_duration, _radius, _explosionLayer));
	}
	
	private IEnumerator DoExplosion (float _duration, float _radius, string _explosionLayer) {
		 float startingTime = Time.time;
		explosionLayer = _explosionLayer;
		audioScrExplosion.Play ();
		while (Time.time - startingTime < _duration) {
			int randomIndex = Random.Range(0, exploPrefabs.Length);
		 	// The point lies in a square of side 2 * _radius centred on this object.
		 	Vector2 randomPos = new Vector2(Random.Range( transform.position.x - _radius, transform.position.x + _radius), Random.Range( transform.position.y - _radius, transform.position.y + _radius)) ;
			Transform exploInScene = Instantiate(exploPrefabs[randomIndex], randomPos, Quaternion.identity) as Transform;
			if (explosionLayer != null) {
				exploInScene.gameObject.layer = LayerMask.NameToLayer(explosionLayer);
			
			}
			
			camShakeDuration = _duration;
			camShakeScript.Shake(camShakeAmount, camShakeDuration );
			// With a 2 s duration and a 0.5 s interval, about four explosions spawn.
			yield return new WaitForSeconds(timeBetweenExplosions);
		}
		// Waiting for the audio keeps Destroy from cutting the sound off.
		while (audioScrExplosion.isPlaying){
			yield return new WaitForEndOfFrame ();
		}
		Destroy(gameObject);
	}
}
