using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

/// <summary>
/// Persistent singleton that fades a full-screen image on its own canvas: out at a level's start,
/// in before each scene load.
/// </summary>
public class SceneManager_Level : MonoBehaviour {

	// Singleton
	public static SceneManager_Level instance;

	//Inspector
	public Image fadeImage; // the fade is this image's color alpha
	public float fadeTime = 0.5f; // seconds for one fade

	private bool isLoading;

	void Awake () {
		if (instance == null) {
			instance = this;
		} else if (instance != this) {
			Destroy(gameObject);
		}
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// Called by Loader's Awake for every level after the first: stops any fade and covers the
	/// screen until StartLevelFadeIn.
	/// </summary>
	public void OnLevelLoad () {
		StopAllCoroutines();
		isLoading = false;

		fadeImage.enabled = true;
		fadeImage.color = new Color(fadeImage.color.r, fadeImage.color.g, fadeImage.color.b, 1f);
	}

	/// <summary>
	/// Called by Loader's Start: fades the image out to reveal the level.
	/// </summary>
	public void StartLevelFadeIn () {
		StopAllCoroutines();
		StartCoroutine(FadeOut());
	}

	public void StartCredits (string sceneName) {
		LoadLevel(sceneName);
	}

	/// <summary>
	/// For the scenes' buttons. A call while a load fade runs is ignored until the next level's
	/// OnLevelLoad.
	/// </summary>
	public void LoadLevel (string sceneName) {
		if (isLoading) {
			return;
		}
		isLoading = true;

		StopAllCoroutines();
		StartCoroutine(FadeInAndLoad(sceneName));
	}

	// Alpha 1 to 0 over fadeTime, then the image is switched off.
	IEnumerator FadeOut () {
		float alpha = 1f;
		fadeImage.enabled = true;

		while (alpha > 0f) {
			alpha = Mathf.Clamp01(alpha - Time.deltaTime / fadeTime);
			fadeImage.color = new Color(fadeImage.color.r, fadeImage.color.g, fadeImage.color.b, alpha);
			yield return null;
		}

		fadeImage.enabled = false;
	}

	// Alpha 0 to 1 over fadeTime, then the scene is loaded.
	IEnumerator FadeInAndLoad (string sceneName) {
		float alpha = 0f;
		fadeImage.enabled = true;

		while (alpha < 1f) {
			alpha = Mathf.Clamp01(alpha + Time.deltaTime / fadeTime);
			fadeImage.color = new Color(fadeImage.color.r, fadeImage.color.g, fadeImage.color.b, alpha);
			yield return null;
		}

		SceneManager.LoadScene(sceneName);
	}
}
