/*
 * Shows a bar that drains while the parent's PlayerInput is enabled and hides it otherwise;
 * resetDuration refills it.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class DurationBar : MonoBehaviour {
	private PlayerInput playerInputScript;
	private StateSwitch stateSwitchScript;
	private Image image;
	public float duration = 10;
	private float currentDuration;
	private float fullBarEquals;
	private bool isForced;

	void Awake () {
		playerInputScript = transform.GetComponentInParent<PlayerInput> ();
		stateSwitchScript = transform.GetComponentInParent<StateSwitch> ();
		image = GetComponent<Image> ();
	}

	void Start () {
		image.enabled = false;
		currentDuration = duration;
		fullBarEquals = duration;
	}

	void Update () {
		if (playerInputScript.enabled) {
			image.enabled = true;
			// Draining stops at zero, though the last frame can carry the value slightly below it.
			if (currentDuration > 0) {
				currentDuration -= Time.deltaTime;
			}
		}else {
			image.enabled = false;
		}

		// Fill is the remaining fraction: with duration 10 and 4 s drained, 6 / 10 gives 0.6.
		GetComponent<Image> ().fillAmount = (1.0f/fullBarEquals)*currentDuration;
	}

	public void resetDuration () {
		currentDuration = duration;
	}
}
