/*
 * Runs a boss's four-beam attack as an endless cycle and shortens the pause between cycles as the
 * boss loses health. BeamControl waits, then shows the pulse objects and hides the indicators
 * during a warm-up with light camera shake. It then turns on the beams with stronger shake, clears
 * them, restores the indicators and restarts itself. Update recomputes the health percentage each
 * frame and sets timeBetween, which the next cycle reads at its start. StopOnDeath ends the cycle
 * and hides every beam part, indicators included.
 */
using UnityEngine;
using System.Collections;

public class BossBeamController : MonoBehaviour {
	
	public HealthScriptBoss healthScript;
	private CameraShake camShakeScript;
	public Transform beamPulse_1;
	public Transform beam_1;
	public GameObject beamIndicator_1;
	public Transform beamPulse_2;
	public Transform beam_2;
	public GameObject beamIndicator_2;
	public Transform beamPulse_3;
	public Transform beam_3;
	public GameObject beamIndicator_3;
	public Transform beamPulse_4;
	public Transform beam_4;
	public GameObject beamIndicator_4;
	public AudioSource audioScrBeam;
	public AudioSource audioScrPulse;

	/// <summary>
	/// Health as a percent of max: 150 of 200 gives 150 / (200 / 100) = 75.
	/// </summary>
	private float currentHealth = 100;
	public float phase2Req = 75.0f, phase3Req = 50.0f , phase4Req = 25.0f;

	private float timeBetween = 5f;
	public float warmUpTime = 2f,  beamDuration = 5f;

	void Awake () {
		camShakeScript = Camera.main.GetComponent<CameraShake>();
	}

	void Start () {
		StartCoroutine (BeamControl());
	}

	void Update () {
		currentHealth = healthScript.GetCurrentHealth() / (healthScript.GetMaxHealth() / 100);
		// A percentage exactly equal to a threshold matches none of these strict comparisons, so
		// timeBetween keeps its previous value.
		if (currentHealth > phase2Req) {
			timeBetween = 5;
		}
		if (currentHealth < phase2Req && currentHealth > phase3Req && currentHealth > phase4Req) {
			timeBetween = 4;
		}
		if (currentHealth < phase3Req && currentHealth > phase4Req) {
			timeBetween = 3;
		}
		if (currentHealth < phase4Req) {
			timeBetween = 2;
		}
	}

	IEnumerator BeamControl () {
		// timeBetween is read only here, so a phase change shortens the pause from the next cycle
		// on.
		yield return new WaitForSeconds(timeBetween);
		beamPulse_1.gameObject.SetActive(true);
		beamPulse_2.gameObject.SetActive(true);
		beamPulse_3.gameObject.SetActive(true);
		beamPulse_4.gameObject.SetActive(true);
		beamIndicator_1.SetActive(false);
		beamIndicator_2.SetActive(false);
		beamIndicator_3.SetActive(false);
		beamIndicator_4.SetActive(false);
		audioScrPulse.Play();
		camShakeScript.Shake(0.002f, warmUpTime);
		yield return new WaitForSeconds (warmUpTime);	
		audioScrPulse.Stop();
		beam_1.gameObject.SetActive(true);
		beam_2.gameObject.SetActive(true);
		beam_3.gameObject.SetActive(true);
		beam_4.gameObject.SetActive(true);
		audioScrBeam.Play();
		camShakeScript.Shake(0.01f, beamDuration);
		yield return new WaitForSeconds (beamDuration);
		audioScrBeam.Stop();
		beamPulse_1.gameObject.SetActive(false);
		beamPulse_2.gameObject.SetActive(false);
		beamPulse_3.gameObject.SetActive(false);
		beamPulse_4.gameObject.SetActive(false);
		beam_1.gameObject.SetActive(false);
		beam_2.gameObject.SetActive(false);
		beam_3.gameObject.SetActive(false);
		beam_4.gameObject.SetActive(false);
		beamIndicator_1.SetActive(true);
		beamIndicator_2.SetActive(true);
		beamIndicator_3.SetActive(true);
		beamIndicator_4.SetActive(true);
		StartCoroutine (BeamControl ());
	}

	/// <summary>
	/// StopAllCoroutines also ends the self-restarting BeamControl, so the cycle cannot turn the
	/// parts back on after they are hidden here.
	/// </summary>
	public void StopOnDeath () {
		StopAllCoroutines();
		beamPulse_1.gameObject.SetActive(false);
		beamPulse_2.gameObject.SetActive(false);
		beamPulse_3.gameObject.SetActive(false);
		beamPulse_4.gameObject.SetActive(false);
		beam_1.gameObject.SetActive(false);
		beam_2.gameObject.SetActive(false);
		beam_3.gameObject.SetActive(false);
		beam_4.gameObject.SetActive(false);
		beamIndicator_1.SetActive(false);
		beamIndicator_2.SetActive(false);
		beamIndicator_3.SetActive(false);
		beamIndicator_4.SetActive(false);
	}
}
