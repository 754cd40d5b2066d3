/*
 * Exposes a method that destroys this component's GameObject when called.
 */
using UnityEngine;

public class SplatterAniDestroy : MonoBehaviour {

	public void DestroyGameobject(){
		Destroy (gameObject);
	}
}
