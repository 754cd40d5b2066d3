/*
 * Gives the first Canvas found under UIObject the main camera as its world camera when it has none
 * set.
 */
using UnityEngine;

public class CameraFinder : MonoBehaviour {
	public GameObject UIObject;
	private Canvas canvas;

	void Awake () {
		canvas = UIObject.GetComponentInChildren<Canvas> ();
	}

	// Use this for initialization
	void Start () {
		if (canvas.worldCamera == null) {
			canvas.worldCamera = Camera.main;
		}
	}
}
