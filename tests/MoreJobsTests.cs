/*
 * Plays further jobs of the game in the same way as the level tests. Simulated input, World time
 * steps and Shell commands click buttons and set sliders and toggles, then the test reads found
 * objects, singletons and PlayerPrefs. The helpers at the end bundle repeated checks on beams,
 * level locks, volumes, image effects and indicators. Until and the Time.time bounds in Job10 and
 * Job12 are absolute times, not durations, so a wait inserted before them shortens what they wait
 * rather than adding to it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class MoreJobsTests
{
	[Fact]
	public void Job10_Shield ()
	{
		World.Load ("Level01");
		GameObject mg = World.Find ("Enemy_mg(Clone)");
		HealthScript health = mg.GetComponent<HealthScript> ();
		Transform bars = mg.transform.FindChild ("Canvas");
		Image bar = bars.FindChild ("HealthBar").GetComponent<Image> ();
		TakeOver (KeyCode.D); // the pistol enemy
		Hold (KeyCode.W, 0.6f); // and steps up past the end of the wall
		Input.SetMouseButton (0, true);
		// As long as the shield exists (up to Time.time 8), it must sit on the mg enemy, the enemy
		// keeps its 30 health and its bar stays hidden. After the shield is gone, hits land and
		// both bar images show.
		GameObject shield = World.Find ("Shield(Clone)");
		while (shield != null && Time.time < 8) {
			Assert.True (Vector2.Distance (mg.transform.position, shield.transform.position) < 0.01f);
			Assert.Equal (30, health.GetCurrentHealth ());
			Assert.False (bar.enabled);
			World.Aim (mg.transform.position);
			World.Frames (1);
		}
		Assert.True (shield == null);
		while (health.GetCurrentHealth () == 30 && Time.time < 10) {
			World.Aim (mg.transform.position);
			World.Frames (1);
		}
		Assert.True (health.GetCurrentHealth () < 30);
		Assert.True (bar.enabled && bars.FindChild ("HealthBarBG").GetComponent<Image> ().enabled);
	}

	[Fact]
	public void Job11_OffScreenIndicators ()
	{
		World.Load ("Level01");
		World.Frames (2);
		GameObject pistol = World.Find ("Enemy_pistol(Clone)");
		// At the start the pistol enemy is on screen, so its indicator is off, while the
		// launcher's indicator is shown.
		Assert.False (Indicator (pistol).gameObject.activeSelf);
		PointsAt (World.Find ("Enemy_grenadeLauncher(Clone)"));
		Hold (KeyCode.W, 1f); // away from the pistol enemy
		World.Frames (30);
		PointsAt (pistol);
	}

	[Fact]
	public void Job12_BossFight ()
	{
		World.Load ("Level07");
		GameObject boss = World.Find ("Endboss");
		HealthScriptBoss health = boss.GetComponent<HealthScriptBoss> ();
		SpawnManager spawns = boss.GetComponent<SpawnManager> ();
		Image bar = World.Find ("HealthBarBoss").GetComponent<Image> ();
		// An explosion piece hurts the boss only after a grenade has touched it.
		GameObject piece = Engine.objects.First (g => g.name == "ExplosionPiece");
		// This piece reaches the boss before any grenade, so health must still be 400.
		Object.Instantiate (piece, boss.transform.position, Quaternion.identity);
		TakeOver (KeyCode.A); // the grenade launcher
		Assert.Equal (1, spawns.stage1.enemiesGrenadeLauncher);
		Assert.Equal (400, health.GetCurrentHealth ());
		Input.SetKey (KeyCode.W, true);
		Hold (KeyCode.D, 0.5f);
		Input.SetKey (KeyCode.W, false);
		World.Aim (boss.transform.position);
		Input.SetMouseButton (0, true);
		while (health.GetCurrentHealth () == 400 && Time.time < 4) World.Frames (1);
		// The first damage leaves 360–390, i.e. 10–40 lost in one step.
		Assert.InRange (health.GetCurrentHealth (), 360, 390);
		Assert.Equal (1f, bar.material.GetFloat ("_FlashAmount"));
		Input.SetMouseButton (0, false);
		// Leaving the launcher body raises the first stage's launcher spawn count from 1 to 2.
		World.Aim (new Vector3 (-1, 1, 0));
		Input.SetMouseButton (1, true);
		World.Frames (1);
		Input.SetMouseButton (1, false);
		Assert.Equal (2, spawns.stage1.enemiesGrenadeLauncher);
		// Beams: 5 s wait, 2 s of pulses, 5 s of fire, then the indicators again.
		Beams (false, false, true);
		Until (5.1f);
		Beams (true, false, false);
		Until (7.1f);
		Beams (true, true, false);
		int left = health.GetCurrentHealth ();
		Object.Instantiate (piece, boss.transform.position, Quaternion.identity);
		World.Frames (2);
		Assert.Equal (left, health.GetCurrentHealth ()); // 2 s after the last grenade
		health.AdjustHealth (left - 80); // 20 %: the next wait is 2 s
		// With the shorter wait, indicators are back by 13.8 and pulses alone by 14.3.
		Until (13.8f);
		Beams (false, false, true);
		Until (14.3f);
		Beams (true, false, false);

		// At zero, with the player alive at the start of a new fight.
		World.Load ("Level07");
		World.Frames (1);
		boss = World.Find ("Endboss");
		// Taking all 400 at once ends the fight. No beam parts remain, the music stops and a best
		// time is stored for Level07.
		boss.GetComponent<HealthScriptBoss> ().AdjustHealth (400);
		World.Frames (1);
		Beams (false, false, false);
		Assert.False (World.Find ("Camera").GetComponent<SoundtrackController> ().mainLoop.isPlaying);
		Assert.True (PlayerPrefs.HasKey ("TimeLevel07"));
		// After 2.9 s the boss explosion is up, the camera is on the boss and Level07 is still
		// loaded. One more second moves on to Credits.
		World.Seconds (2.9f);
		Assert.Empty (GameObject.FindGameObjectsWithTag ("Enemy")); // executed, none spawned
		Assert.NotNull (World.Find ("BossExplosion(Clone)"));
		Assert.True (Vector2.Distance (World.Find ("Camera").transform.position, boss.transform.position) < 0.05f);
		Assert.Equal ("Level07", Application.loadedLevelName);
		World.Seconds (1f);
		Assert.Equal ("Credits", Application.loadedLevelName);
	}

	[Fact]
	public void Job13_LevelSelect ()
	{
		World.Load ("Titel");
		World.Frames (1);
		// With no save, all seven levels are locked. StartButton still starts Level01.
		for (int i = 1; i <= 7; i++) Locked (i, true);
		Shell.Run ("click StartButton");
		World.Seconds (1);
		Assert.Equal ("Level01", Application.loadedLevelName);
		SceneManager.LoadScene ("Titel");
		World.Frames (1);
		// Having played Level01 unlocks it on the title.
		Locked (1, false);
		PlayerPrefs.SetFloat ("TimeLevel01", 125.7f);
		PlayerPrefs.SetInt ("Level02", 1);
		SceneManager.LoadScene ("Titel");
		World.Frames (1);
		Locked (1, false);
		Locked (2, false);
		for (int i = 3; i <= 7; i++) Locked (i, true);
		// 125.7 s shows as 02:05: 125 s is 2 min 5 s, with the fraction dropped. A level with no
		// stored time shows --:--.
		Assert.Equal ("02:05", World.Find ("Level01Time").GetComponent<Text> ().text);
		Assert.Equal ("--:--", World.Find ("Level02Time").GetComponent<Text> ().text);
		// A click on a locked level stays on the title.
		Shell.Run ("click Level03");
		World.Seconds (1);
		Assert.Equal ("Titel", Application.loadedLevelName);
		Shell.Run ("click Level02");
		World.Seconds (1);
		Assert.Equal ("Level02", Application.loadedLevelName);

		for (int i = 1; i <= 7; i++) PlayerPrefs.SetInt ("Level0" + i, 1);
		SceneManager.LoadScene ("Titel");
		World.Frames (1);
		Locked (7, false);
		// Deleting the save locks all seven levels again and removes both level and time keys.
		Shell.Run ("click DeleteSaveButton");
		for (int i = 1; i <= 7; i++) Locked (i, true);
		Assert.False (PlayerPrefs.HasKey ("Level01") || PlayerPrefs.HasKey ("Level07") || PlayerPrefs.HasKey ("TimeLevel01"));
	}

	[Fact]
	public void Job14_Options ()
	{
		World.Load ("Titel");
		World.Frames (1);
		Shell.Run ("slider MusicSlider -20");
		Shell.Run ("slider EffectsSlider -30");
		// Each slider value goes to the mixer and PlayerPrefs unchanged.
		Volumes (-20f, -30f);
		Shell.Run ("toggle ImageEffectsToggle off");
		Effects (false);
		Shell.Run ("toggle ImageEffectsToggle on");
		Effects (true);
		Text res = World.Find ("ResolutionButton").GetComponentInChildren<Text> ();
		// Each click applies the next mode; the fourth click wraps back to 1280 x 720.
		foreach (string mode in new[] { "1280 x 720", "1600 x 900", "1920 x 1080", "1280 x 720" }) {
			Shell.Run ("click ResolutionButton");
			Assert.Equal (mode, res.text);
			Assert.Equal (mode, Screen.width + " x " + Screen.height);
		}
		Shell.Run ("toggle FullScreenToggle off");
		// Leaving full screen keeps the current 1280 width.
		Assert.False (Screen.fullScreen);
		Assert.Equal (1280, Screen.width);
		Shell.Run ("slider MusicSlider -50");
		Shell.Run ("toggle ImageEffectsToggle off");
		Shell.Run ("click DefaultsButton");
		// Defaults are both volumes 0, effects on, 1920 x 1080 full screen, and the toggle shown
		// on.
		Volumes (0f, 0f);
		Effects (true);
		Assert.Equal ("1920 x 1080", res.text);
		Assert.True (Screen.width == 1920 && Screen.height == 1080 && Screen.fullScreen);
		Assert.True (World.Find ("FullScreenToggle").GetComponent<Toggle> ().isOn);

		// The game starts again with saved settings.
		Engine.Reset ();
		PlayerPrefs.SetFloat ("VolumeMusic", -40f);
		PlayerPrefs.SetFloat ("VolumeEffects", 0f);
		PlayerPrefs.SetInt ("ImageEffects", 0);
		SceneManager.LoadScene ("Level01");
		World.Frames (1);
		// Saved prefs apply at whichever scene comes first: effects are checked in Level01,
		// volumes on the title.
		Effects (false);
		SceneManager.LoadScene ("Titel");
		World.Frames (1);
		Volumes (-40f, 0f);
	}

	[Fact]
	public void Job15_TitleCursor ()
	{
		World.Load ("Titel");
		foreach (Vector3 mouse in new[] { new Vector3 (1440, 270, 0), new Vector3 (100, 1000, 0) }) {
			Input.mousePosition = mouse;
			World.Frames (1);
			Vector3 world = Camera.main.ScreenToWorldPoint (mouse);
			// The cursor follows the mouse converted to world space with z set to 0, checked at
			// two far-apart points.
			Assert.Equal (new Vector3 (world.x, world.y, 0), World.Find ("TitelCursor").transform.position);
		}
		Assert.False (Cursor.visible);
	}

	[Fact]
	public void Job16_CameraEffects ()
	{
		World.Load ("Level01");
		World.Frames (1);
		Assert.Same (Camera.main, World.Find ("HUD").GetComponent<Canvas> ().worldCamera);
		TakeOver (KeyCode.D); // slows time down
		Assert.Equal (0.3f, Time.timeScale, 3);
		// 0.006 is the normal 0.02 fixed step × 0.3. Both return after 0.5 s.
		Assert.Equal (0.006f, Time.fixedDeltaTime, 4);
		World.Seconds (0.5f);
		Assert.Equal (1f, Time.timeScale);
		Assert.Equal (0.02f, Time.fixedDeltaTime);

		// A shot shakes the camera; a stronger shake asked for meanwhile is ignored.
		Transform cam = Camera.main.transform;
		World.Aim (new Vector3 (2, 0, 0));
		Input.SetMouseButton (0, true);
		World.Frames (1);
		Input.SetMouseButton (0, false);
		cam.GetComponent<CameraShake> ().Shake (1f, 5f);
		// Over five frames the offset from (0, 0, -10) must stay between 0.0001 and 0.1. Then, 0.2
		// s later, the camera is back at rest.
		float most = 0;
		for (int i = 0; i < 5; i++) {
			most = Mathf.Max (most, Vector3.Distance (cam.localPosition, new Vector3 (0, 0, -10)));
			World.Frames (1);
		}
		Assert.InRange (most, 0.0001f, 0.1f);
		World.Seconds (0.2f);
		Assert.Equal (new Vector3 (0, 0, -10), cam.localPosition);
	}

	[Fact]
	public void Job17_Credits ()
	{
		World.Load ("Level07");
		World.Frames (1);
		World.Find ("Endboss").GetComponent<HealthScriptBoss> ().AdjustHealth (400);
		World.Seconds (4);
		Assert.Equal ("Credits", Application.loadedLevelName);
		Assert.NotNull (World.Find ("CreditsText"));
		// After the boss dies, Credits loads within 4 s. No GameManager remains there or after
		// going back to the title.
		Assert.Null (Object.FindObjectOfType<GameManager> ());
		World.Load ("Titel");
		World.Frames (1);
		Assert.Null (Object.FindObjectOfType<GameManager> ());
	}

	static void Hold (KeyCode key, float seconds)
	{
		// Leaves the key released, so holds can be chained.
		Input.SetKey (key, true);
		World.Seconds (seconds);
		Input.SetKey (key, false);
	}

	static void Until (float time)
	{
		while (Time.time < time) World.Frames (1);
	}

	static void Beams (bool pulses, bool beams, bool indicators)
	{
		// All twelve checks (pulse, beam and indicator for each of the four beams) must match the
		// expected presence.
		for (int i = 1; i <= 4; i++) {
			Assert.Equal (pulses, World.Find ("BeamPulse_" + i) != null);
			Assert.Equal (beams, World.Find ("Beam_" + i) != null);
			Assert.Equal (indicators, World.Find ("BeamIndicator_" + i) != null);
		}
	}

	static void TakeOver (KeyCode toward)
	{
		Input.SetKey (toward, true);
		// Up to 180 frames, then asserts that the takeover happened.
		for (int i = 0; i < 180 && !GameManager.instance.GetPlayerIsInEnemy (); i++) World.Frames (1);
		Input.SetKey (toward, false);
		Assert.True (GameManager.instance.GetPlayerIsInEnemy ());
	}

	static Transform Indicator (GameObject enemy) { return enemy.transform.FindChild ("Canvas").FindChild ("Indicator"); }

	// Shown on the padded bottom edge of the screen, on the line to the enemy and turned toward it.
	static void PointsAt (GameObject enemy)
	{
		Transform indicator = Indicator (enemy);
		// The indicator sits where the line from the camera toward the enemy crosses 0.9 below the
		// camera: t = -0.9 / off.y. For example, off = (0.5, -1.8) gives t = 0.5 and x = cam.x +
		// 0.25. The angle is the direction to the enemy plus 180, e.g. straight down (-90°) gives
		// 90.
		Vector3 cam = Camera.main.transform.position, off = enemy.transform.position - cam;
		Assert.True (indicator.gameObject.activeSelf);
		Assert.Equal (cam.y - 0.9f, indicator.position.y, 2);
		Assert.Equal (cam.x - 0.9f * off.x / off.y, indicator.position.x, 2);
		Assert.Equal (Mathf.Atan2 (off.y, off.x) * Mathf.Rad2Deg + 180, indicator.eulerAngles.z, 0);
	}

	static void Locked (int level, bool locked)
	{
		string name = "Level0" + level;
		// A locked level has its button disabled, its lock image on and its time hidden; an
		// unlocked level is the reverse.
		Assert.Equal (!locked, World.Find (name).GetComponent<Button> ().enabled);
		Assert.Equal (locked, World.Find (name + "Locked").GetComponent<Image> ().enabled);
		Assert.Equal (!locked, World.Find (name + "Time").GetComponent<Text> ().enabled);
	}

	static void Volumes (float music, float effects)
	{
		float value;
		Options options = World.Find ("Options").GetComponent<Options> ();
		// Both volumes are checked in the mixer and PlayerPrefs; only music is also checked on its
		// slider.
		Assert.True (options.masterMixer.GetFloat ("VolumeMusic", out value) && value == music);
		Assert.True (options.masterMixer.GetFloat ("VolumeEffects", out value) && value == effects);
		Assert.Equal (music, options.musicSlider.value);
		Assert.Equal (effects, PlayerPrefs.GetFloat ("VolumeEffects"));
		Assert.Equal (music, PlayerPrefs.GetFloat ("VolumeMusic"));
	}

	static void Effects (bool on)
	{
		// Bloom and vignette follow the setting together, and the pref stores it as 1 or 0.
		Assert.Equal (on, Camera.main.GetComponent<BloomOptimized> ().enabled);
		Assert.Equal (on, Camera.main.GetComponent<VignetteAndChromaticAberration> ().enabled);
		Assert.Equal (on ? 1 : 0, PlayerPrefs.GetInt ("ImageEffects"));
	}
}
