/*
 * Destroys its GameObject after lifeTime seconds, or on the first Update if lifeTime is zero or
 * less.
 */
using UnityEngine;

public class SelfDestruction : MonoBehaviour {

	//Inspector
	public float lifeTime = 2f;

	private float currentTime;

	void Start () {
		currentTime = lifeTime;
	}

	void Update () {
		if (currentTime > 0) {
			currentTime -= Time.deltaTime;
		}
		if (currentTime <= 0){
			Destroy (gameObject);
		}
	}
}
