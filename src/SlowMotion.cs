using UnityEngine;

public class SlowMotion : MonoBehaviour {

	private float defaultTimeScale;
	private float defaulFixedTimeScale;
	private float slowMoFactor = 0.5f;

	private bool isInSlowMo;
	private float duration;
	private float slowMoTimeScale;
	private float slowMoFixedTimeScale;

	/// <summary>
	/// Defaults are fixed at 1 and 0.02 instead of read from Time, and ending slow motion restores
	/// these values.
	/// </summary>
	void Awake () {
		defaultTimeScale = 1;
		defaulFixedTimeScale = 0.02f;
	}

	void Update () {
		// A new DoSlowMotion call clears isInSlowMo, so its scale is applied here on the next
		// frame.
		if (duration > 0 && !isInSlowMo) { // Check if slowmo was initiated and run setup
			Time.timeScale = slowMoTimeScale;
			Time.fixedDeltaTime = slowMoFixedTimeScale;
			isInSlowMo = true;
		} else if (duration <= 0 && isInSlowMo) { // Check if slowmo is supposed to end and revert timeScale
			Time.timeScale = defaultTimeScale;
			Time.fixedDeltaTime = defaulFixedTimeScale; 
			isInSlowMo = false;
		}
		if (duration > 0) { //decrease time in slowmo
			if (slowMoFactor > 0) {
				// deltaTime is scaled, so dividing by the factor counts real time. At 0.5, a 2 s
				// duration lasts 2 real seconds.
				duration -= Time.deltaTime / slowMoFactor;
			} else {
				Debug.LogError("Warning! The slow motion factor has to be greater then 0");
				return;
			}
		}
	}

	/// <summary>
	/// _slowMoFactor must be above 0. It also scales fixedDeltaTime so physics steps stay in
	/// proportion: 0.5 gives 0.01.
	/// </summary>
	public void DoSlowMotion(float _slowMoFactor, float _duration) //getCalled
	{
		duration = _duration;
		slowMoFactor = _slowMoFactor;
		//set the slowmo values each
		slowMoTimeScale = defaultTimeScale * slowMoFactor;
		slowMoFixedTimeScale = defaulFixedTimeScale * slowMoFactor;
		isInSlowMo = false;

	}

}
