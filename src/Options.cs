/*
 * Ties the options UI to the audio mixer, PlayerPrefs and the image-effect manager. Start copies
 * any saved values into the sliders and toggle. Each setter pushes its value to the live system
 * and saves it.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class Options : MonoBehaviour {

	public AudioMixer masterMixer;
	public Slider musicSlider;
	public Slider effectsSlider;
	public Toggle imageEffectsToggle;
	WindowSizeMenu windowScript;

	public float defaultMusicVol;
	public float defaultEffectsVol;

	void Awake()
	{
		windowScript = GetComponent<WindowSizeMenu>();
	}

	void Start ()
	{
		// Only keys that already exist overwrite the controls' inspector values.
		if (PlayerPrefs.HasKey ("VolumeMusic"))
			musicSlider.value = PlayerPrefs.GetFloat ("VolumeMusic");
		if (PlayerPrefs.HasKey ("VolumeEffects"))
			effectsSlider.value = PlayerPrefs.GetFloat ("VolumeEffects");
		if (PlayerPrefs.HasKey ("ImageEffects"))
			if (PlayerPrefs.GetInt ("ImageEffects") == 1)
				imageEffectsToggle.isOn = true;
			else
				imageEffectsToggle.isOn = false;
			
	}

	public void SetMusicVolume (float value)
	{
		masterMixer.SetFloat ("VolumeMusic", value);
		PlayerPrefs.SetFloat ("VolumeMusic", value);
	}

	public void SetEffectsVolume (float value)
	{
		masterMixer.SetFloat ("VolumeEffects", value);
		PlayerPrefs.SetFloat ("VolumeEffects", value);
	}

	/// <summary>
	/// Restores defaults everywhere at once: saved prefs, UI controls, image effects, mixer volumes
	/// and the window settings held by WindowSizeMenu.
	/// </summary>
	public void SetDefaultValues ()
	{
		PlayerPrefs.SetFloat ("VolumeMusic", defaultMusicVol);
		PlayerPrefs.SetFloat ("VolumeEffects", defaultEffectsVol);
		PlayerPrefs.SetInt("ImageEffects", 1);
		imageEffectsToggle.isOn = true;

		musicSlider.value = defaultMusicVol;
		effectsSlider.value = defaultEffectsVol;
		ImageEffectManager.instance.SetImageEffects(imageEffectsToggle.isOn);

		masterMixer.SetFloat ("VolumeMusic", defaultMusicVol);
		masterMixer.SetFloat ("VolumeEffects", defaultEffectsVol);

        windowScript.ResetScreenSettings ();

    }

    public void SetImageEffects ()
	{
		ImageEffectManager.instance.SetImageEffects(imageEffectsToggle.isOn);

		// The toggle is stored as 1 or 0. ImageEffectManager.Start treats 1 as on and any other
		// value as off.
		int PlayerPrefsInt;

		if (imageEffectsToggle.isOn)
			PlayerPrefsInt = 1;
		else
			PlayerPrefsInt = 0;

		PlayerPrefs.SetInt("ImageEffects", PlayerPrefsInt);
	}
}
