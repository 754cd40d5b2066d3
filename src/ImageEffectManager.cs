/*
 * Keeps one scene-persistent manager that switches the camera's bloom and vignette on or off
 * together. Start applies the saved "ImageEffects" preference, which counts as on when unset. Each
 * apply first looks the effect components up again, so cameras in newly loaded scenes are covered.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class ImageEffectManager : MonoBehaviour 
{
	public static ImageEffectManager instance;
	public BloomOptimized bloom;
	public VignetteAndChromaticAberration vignette;
	private bool isActive = true;

	void Awake ()
	{
		// The first instance becomes the shared one, and later copies destroy their GameObject.
		if (instance == null) instance = this;
		else if (instance != this) Destroy(gameObject);
		DontDestroyOnLoad(gameObject);

		FindImageEffects();
	}

	void Start () 
	{
		if (PlayerPrefs.HasKey("ImageEffects"))
		{
			if (PlayerPrefs.GetInt ("ImageEffects") == 1)
				SetImageEffects(true);
			else
				SetImageEffects(false);
			
		} else SetImageEffects(true);
	}

	public void SetImageEffects (bool _isActive)
	{
		isActive = _isActive;
		ImageEffectOnSceneLoad();
	}

	/// <summary>
	/// Re-finding before enabling makes this safe to call after a scene change, when earlier
	/// references may point at a destroyed camera.
	/// </summary>
	public void ImageEffectOnSceneLoad ()
	{
		FindImageEffects();

		if (isActive)
		{
			bloom.enabled = true;
			vignette.enabled = true;
		} else 
		{
			bloom.enabled = false;
			vignette.enabled = false;
		}
	}

	void FindImageEffects ()
	{
		// An object named "Camera" is searched including its children; otherwise the main camera's
		// own components are used.
		if (GameObject.Find ("Camera") != null)
		{
			bloom = GameObject.Find ("Camera").GetComponentInChildren<BloomOptimized>();
			vignette = GameObject.Find ("Camera").GetComponentInChildren<VignetteAndChromaticAberration>();
		} else if (GameObject.Find ("Camera") == null)
		{
			bloom = Camera.main.GetComponent<BloomOptimized>();
			vignette = Camera.main.GetComponent<VignetteAndChromaticAberration>();
		}

		if (bloom == null) Debug.LogError ("No Bloom script found");
		if (vignette == null) Debug.LogError ("No Vignette script found");
	}
}
