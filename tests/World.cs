using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in is global, like Unity: one test at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Loads the example's scenes for a test: each starts from an empty world and cleared PlayerPrefs.
/// </summary>
static class World
{
	static bool registered;

	public static void Load (string scene)
	{
		if (!registered) Scenes.Register ();
		registered = true;
		Engine.Reset ();
		SceneManager.LoadScene (scene);
	}

	public static void Frames (int count)
	{
		for (int i = 0; i < count; i++) Engine.Frame ();
	}

	public static void Seconds (float seconds) { Frames ((int)(seconds * 60)); }

	public static GameObject Find (string name) { return Engine.objects.FirstOrDefault (g => g.name == name && g.activeInHierarchy); }

	public static GameObject Player { get { return GameObject.FindGameObjectWithTag ("Player"); } }

	// Puts the mouse over a world point, as the example's "mouse" command does.
	public static void Aim (Vector3 world) { Input.mousePosition = Camera.main.WorldToScreenPoint (world); }
}
