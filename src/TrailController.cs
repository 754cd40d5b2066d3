/*
 * Puts this object's trail on the "Characters" sorting layer at start; Update does nothing.
 */
using UnityEngine;

public class TrailController : MonoBehaviour {
	TrailRenderer trailrenderer;
	// Use this for initialization
	void Awake () {
		trailrenderer = GetComponent<TrailRenderer>();
	}

	void Start()
	{
		trailrenderer.sortingLayerName = "Characters";
	}

	void Update () {

	}
}
