// Starts the game on the Unity stand-in and plays it from typed commands, one a line (see README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
	/// <summary>
	/// Scenes.Register has to run before LoadScene, because it is what adds every scene name
	/// through SceneManager.AddScene. The first argument picks the scene: running with "Level03"
	/// starts that level, and with no argument the title scene "Titel" loads.
	/// </summary>
	static void Main (string[] args)
	{
		Scenes.Register ();
		SceneManager.LoadScene (args.Length > 0 ? args [0] : "Titel");
		// Console.ReadLine returns null at the end of input, which ends the loop and so the
		// program. Every line read goes to Shell.Run.
		string line;
		while ((line = Console.ReadLine ()) != null) Shell.Run (line);
	}
}

/// <summary>
/// The player's side: keys, mouse and UI controls in, the status line and the dump out.
/// </summary>
public static class Shell
{
	public static void Run (string line)
	{
		// A null separator splits on whitespace, and RemoveEmptyEntries drops the gaps. So "  key
		// A down " gives the three words key, A and down.
		string[] a = line.Trim ().Split ((char[])null, StringSplitOptions.RemoveEmptyEntries);
		// Blank lines and lines whose first word starts with "#" are skipped, so a command file
		// can carry comments.
		if (a.Length == 0 || a [0].StartsWith ("#")) return;
		try {
			// The filter catches only argument errors. A missing argument, such as "frames" alone,
			// throws IndexOutOfRangeException. An unknown key name fails in Enum.Parse with
			// ArgumentException. A too-large count throws OverflowException. Any other exception
			// leaves Run, and since Main catches nothing, it ends the program.
			if (Do (a)) return;
		} catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException || e is OverflowException) {
			Console.Error.WriteLine ("bad arguments: " + line);
			return;
		}
		// Reached only when Do returns false, which it does only for a first word it has no case
		// for.
		Console.Error.WriteLine ("unknown command: " + line);
	}

	/// <summary>
	/// Every known command returns true even when its target is missing, because the mouse case and
	/// Control print their own error. "unknown command" is kept for unknown words.
	/// </summary>
	static bool Do (string[] a)
	{
		switch (a [0]) {
		case "frames":
			// "frames 60" runs sixty frames and then prints the status line once. A count of zero
			// or less runs no frame but still prints it.
			int n = int.Parse (a [1], CultureInfo.InvariantCulture);
			for (int i = 0; i < n; i++) Engine.Frame ();
			Console.WriteLine (Status ());
			return true;
		case "key":
			// Key names match KeyCode members regardless of case, so "key space down" holds Space
			// until "key space up".
			Input.SetKey ((KeyCode)Enum.Parse (typeof (KeyCode), a [1], true), Down (a [2]));
			return true;
		case "mouse":
			// The x and y are world units, turned into a screen point by the main camera. So
			// "mouse 1 0" points at world (1, 0) wherever the camera has moved.
			Camera cam = Camera.main;
			if (cam == null) Console.Error.WriteLine ("no main camera");
			else Input.mousePosition = cam.WorldToScreenPoint (new Vector3 (Number (a [1]), Number (a [2]), 0));
			return true;
		case "button":
			int button = int.Parse (a [1], CultureInfo.InvariantCulture);
			// Only buttons 0 and 1 are accepted. Any other number throws FormatException and is
			// reported as bad arguments.
			if (button != 0 && button != 1) throw new FormatException ();
			Input.SetMouseButton (button, Down (a [2]));
			return true;
		case "click":
			Button b = Control<Button> (a [1]);
			// Invoking onClick runs the button's listeners directly, in the order they were added,
			// without any pointer events.
			if (b != null) b.onClick.Invoke ();
			return true;
		case "slider":
			Slider s = Control<Slider> (a [1]);
			if (s != null) s.value = Number (a [2]);
			return true;
		case "toggle":
			Toggle t = Control<Toggle> (a [1]);
			if (t != null) t.isOn = Choice (a [2], "on", "off");
			return true;
		case "dump":
			Dump ();
			return true;
		}
		return false;
	}

	static bool Down (string word) { return Choice (word, "down", "up"); }

	static bool Choice (string word, string yes, string no)
	{
		// The match is exact and case-sensitive, so "Down" or "ON" throws FormatException and the
		// line is reported as bad arguments.
		if (word == yes) return true;
		if (word == no) return false;
		throw new FormatException ();
	}

	/// <summary>
	/// The invariant culture fixes the decimal point as ".", so "0.5" parses the same under any
	/// system locale.
	/// </summary>
	static float Number (string word) { return float.Parse (word, CultureInfo.InvariantCulture); }

	// A control a player could use: on an active object, enabled and interactable.
	static T Control<T> (string name) where T : Selectable
	{
		// Objects are searched in Engine.objects order. A match that is inactive, disabled or not
		// interactable is skipped, so a later usable control with the same name can still be
		// found. If none is found, the error is printed and null is returned, which every caller
		// checks.
		foreach (GameObject go in Engine.objects)
			if (go.name == name && go.activeInHierarchy) {
				T c = go.GetComponent<T> ();
				if (c != null && c.enabled && c.interactable) return c;
			}
		Console.Error.WriteLine ("no usable " + typeof (T).Name + " named " + name);
		return null;
	}

	/// <summary>
	/// Drops z and rounds to two places: (1.234, -0.5, 0) becomes "(1.23,-0.50)".
	/// </summary>
	static string Vec (Vector3 p) { return FormattableString.Invariant ($"({p.x:F2},{p.y:F2})"); }

	/// <summary>
	/// Builds one space-separated line. The game manager, HUD, prompts, music and boss parts are
	/// left out when their object is missing; the player part shows "none" instead. The music part
	/// depends on the camera rig being named "Camera", as Scenes builds it.
	/// </summary>
	public static string Status ()
	{
		List<string> s = new List<string> ();
		s.Add (FormattableString.Invariant ($"t={Time.time:F2}"));
		s.Add ("scene=" + Application.loadedLevelName);
		GameObject p = GameObject.FindGameObjectWithTag ("Player");
		s.Add ("player=" + (p != null ? p.name + "@" + Vec (p.transform.position) : "none"));
		GameManager gm = GameManager.instance;
		if (gm != null)
			s.Add ("alive=" + gm.GetPlayerIsAlive () + " inEnemy=" + gm.GetPlayerIsInEnemy () + " success=" + gm.GetPlayerSuccess () +
			       " enemies=" + gm.GetEnemyCount ());
		if (UI_Static.instance != null)
			s.Add ("timer=" + UI_Static.instance.timerText.text + " hudEnemies=" + UI_Static.instance.enemiesText.text);
		UI_Dynamic ui = UI_Dynamic.instance;
		if (ui != null) {
			List<string> shown = new List<string> ();
			if (ui.excecuteImage.gameObject.activeInHierarchy) shown.Add ("execute");
			// Either of the two restart buttons adds "restart" once. With no prompt active, the
			// field reads "-".
			if (ui.restartButton.gameObject.activeInHierarchy || ui.restartOnSuccess.gameObject.activeInHierarchy) shown.Add ("restart");
			if (ui.nextLevelButton.gameObject.activeInHierarchy) shown.Add ("next");
			s.Add ("prompts=" + (shown.Count > 0 ? string.Join (",", shown) : "-"));
		}
		s.Add (FormattableString.Invariant ($"timeScale={Time.timeScale:F2}"));
		GameObject rig = GameObject.Find ("Camera");
		SoundtrackController music = rig != null ? rig.GetComponent<SoundtrackController> () : null;
		if (music != null) s.Add ("music=" + (music.mainLoop != null && music.mainLoop.isPlaying ? "on" : "off"));
		HealthScriptBoss boss = UnityEngine.Object.FindObjectOfType<HealthScriptBoss> ();
		if (boss != null) s.Add ("boss=" + boss.GetCurrentHealth () + "/" + boss.GetMaxHealth ());
		return string.Join (" ", s);
	}

	static void Dump ()
	{
		// Inactive objects are skipped, and children of the inactive prefab holder count as
		// inactive, so prefabs never appear in the dump.
		foreach (GameObject go in Engine.objects) {
			if (!go.activeInHierarchy) continue;
			string line = go.name + " tag=" + go.tag + " layer=" + LayerMask.LayerToName (go.layer) + " pos=" + Vec (go.transform.position);
			Text text = go.GetComponent<Text> ();
			// Extra fields appear only for components the object has. A Text shows its string in
			// quotes, plus "(hidden)" when disabled. A sprite is mentioned only when disabled. An
			// Image always shows its fill to two places.
			if (text != null) line += " text=\"" + text.text + "\"" + (text.enabled ? "" : " (hidden)");
			SpriteRenderer sprite = go.GetComponent<SpriteRenderer> ();
			if (sprite != null && !sprite.enabled) line += " sprite=hidden";
			Image image = go.GetComponent<Image> ();
			if (image != null) line += " image=" + (image.enabled ? "shown" : "hidden") + FormattableString.Invariant ($" fill={image.fillAmount:F2}");
			Button button = go.GetComponent<Button> ();
			if (button != null) line += " button=" + (button.enabled && button.interactable ? "on" : "off");
			Slider slider = go.GetComponent<Slider> ();
			if (slider != null) line += FormattableString.Invariant ($" slider={slider.value:F2}");
			Toggle toggle = go.GetComponent<Toggle> ();
			if (toggle != null) line += " toggle=" + (toggle.isOn ? "on" : "off");
			Console.WriteLine (line);
		}
	}
}
