/*
 * Runs the example's scenes through the shared World helper and checks game rules by stepping
 * frames and asserting on the resulting state. Each scene test first calls World.Load, which
 * resets the engine and loads the scene. Input, time and PlayerPrefs are then set directly before
 * frames are advanced with World.Frames, World.Seconds or Until. The private helpers at the end
 * gather counters, press Space, count shots and read private fields. All tests share one global
 * engine, which is why the World file turns off parallel test runs.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The rules, branches and error paths the jobs rest on, through the example's scenes.
/// </summary>
public class RulesTests
{
	[Fact]
	public void BestTimeIsReplacedOnlyByALowerOne ()
	{
		World.Load ("Level01");
		// World.Seconds converts at 60 frames per second, so one second is 60 frames.
		World.Seconds (1);
		GameManager gm = GameManager.instance;
		float now = Timer.instance.GetTime ();
		// The first save stores the current time. A stored 55 is higher than this time, so it is
		// replaced. A stored 0.5 is lower, so it is kept.
		gm.SaveLevelTime ();
		Assert.Equal (now, PlayerPrefs.GetFloat ("TimeLevel01"));
		PlayerPrefs.SetFloat ("TimeLevel01", 55f);
		gm.SaveLevelTime ();
		Assert.Equal (now, PlayerPrefs.GetFloat ("TimeLevel01"));
		PlayerPrefs.SetFloat ("TimeLevel01", 0.5f);
		gm.SaveLevelTime ();
		Assert.Equal (0.5f, PlayerPrefs.GetFloat ("TimeLevel01"));
	}

	[Fact]
	public void EnemyTypesAreCountedByTheirCloneNames ()
	{
		World.Load ("Level01");
		World.Frames (1);
		GameManager gm = GameManager.instance;
		// After the pistol enemy dies, the counts read pistol 0, MG 1 and grenade launcher 1.
		World.Find ("Enemy_pistol(Clone)").GetComponent<HealthScript> ().Kill ();
		Assert.Equal (new[] { 0, 1, 1 }, Types (gm));
		// The object is named "Enemy_mg" without "(Clone)". The test expects it to leave the type
		// counts unchanged.
		gm.AddEnemyToList (Engine.objects.First (g => g.name == "Enemy_mg"));
		Assert.Equal (new[] { 0, 1, 1 }, Types (gm));
		Assert.Equal (3, gm.GetEnemyCount ());
	}

	[Fact]
	public void ExecutePromptAndSpaceNeedEveryCondition ()
	{
		World.Load ("Level01");
		World.Frames (1);
		GameManager gm = GameManager.instance;
		GameObject body = World.Find ("Enemy_pistol(Clone)");
		GameObject prompt = UI_Dynamic.instance.excecuteImage.gameObject;
		// Possessing the pistol body while the other two enemies still live must not bring up the
		// prompt or count as success.
		body.GetComponent<StateSwitch> ().DoTakeOver (World.Player);
		Space ();
		Assert.False (prompt.activeSelf || gm.GetPlayerSuccess ());
		World.Find ("Enemy_mg(Clone)").GetComponent<HealthScript> ().Kill ();
		World.Find ("Enemy_grenadeLauncher(Clone)").GetComponent<HealthScript> ().Kill ();
		World.Frames (1);
		Assert.True (prompt.activeSelf);
		// Each action breaks exactly one condition: alive, outside the boss stage, or inside an
		// enemy. The loop restores all three after each pass, so only one condition fails at a
		// time.
		System.Action[] breaks = { () => gm.SetPlayerIsAlive (false), () => gm.SetPlayerisInBossStage (true), () => gm.SetPlayerIsInEnemy (false, "") };
		foreach (System.Action fault in breaks) {
			fault ();
			Space ();
			Assert.False (prompt.activeSelf || gm.GetPlayerSuccess ());
			gm.SetPlayerIsAlive (true);
			gm.SetPlayerisInBossStage (false);
			gm.SetPlayerIsInEnemy (true, body.name);
		}
		// With every condition met, one Space press must give success and hide the prompt again.
		Space ();
		Assert.True (gm.GetPlayerSuccess ());
		Assert.False (prompt.activeSelf);
	}

	[Fact]
	public void ReloadingALevelResetsTheLevelState ()
	{
		World.Load ("Level01");
		World.Frames (1);
		GameManager gm = GameManager.instance;
		// Every flag and counter is moved away from its start value, so the later asserts can show
		// a reset.
		gm.SetPlayerIsInEnemy (true, "Enemy_pistol(Clone)");
		gm.SetPlayerisInBossStage (true);
		gm.SetPlayerIsInExecution (true);
		gm.RegisterPlayerSpawn ();
		gm.AddEnemyKill ();
		gm.AddPlayerScore (5);
		World.Find ("Enemy_pistol(Clone)").GetComponent<HealthScript> ().Kill ();
		gm.LevelCleared ();
		// That is 132 frames before the restart button is clicked, then 36 more frames for the
		// reload.
		World.Seconds (2.2f);
		Shell.Run ("click RestartOnSuccessButton");
		World.Seconds (0.6f);
		// The same GameManager instance must survive the reload, with its state reset rather than
		// rebuilt.
		Assert.Same (gm, GameManager.instance);
		Assert.True (gm.GetPlayerIsAlive () && !gm.GetPlayerIsInEnemy () && !gm.GetPlayerSuccess ());
		Assert.False (gm.GetPLayerIsInBossStage () || gm.GetPlayerIsInExecution ());
		Assert.Equal (new[] { 0, 0, 0, 3 }, new[] { gm.GetPlayerSpawnCount (), gm.GetEnemiesKilled (), gm.GetPlayerScore (), gm.GetEnemyCount () });
	}

	[Fact]
	public void LevelSelectReadsEachLevelsOwnKeys ()
	{
		// Pass 0 opens all seven levels and stores times. Pass 1 marks odd levels with 2, which
		// are expected to show as locked, and stores no times.
		for (int pass = 0; pass < 2; pass++) {
			World.Load ("Titel");
			for (int i = 1; i <= 7; i++) {
				PlayerPrefs.SetInt ("Level0" + i, pass == 1 && i % 2 == 1 ? 2 : 1);
				// i * 62 + 0.9 is i minutes and 2i seconds plus a fraction. For example, i = 3
				// gives 186.9, shown as 03:06.
				if (pass == 0) PlayerPrefs.SetFloat ("TimeLevel0" + i, i * 62 + 0.9f);
			}
			// The keys are written after Load and before the first frame, so the level select
			// reads them on that frame.
			World.Frames (1);
			for (int i = 1; i <= 7; i++) {
				string level = "Level0" + i;
				bool open = pass == 0 || i % 2 == 0;
				Text time = World.Find (level + "Time").GetComponent<Text> ();
				Assert.Equal (open, World.Find (level).GetComponent<Button> ().enabled);
				Assert.Equal (!open, World.Find (level + "Locked").GetComponent<Image> ().enabled);
				Assert.Equal (open, time.enabled);
				// In pass 1 an open level has no stored time and is expected to show "--:--".
				if (open) Assert.Equal (pass == 0 ? string.Format ("{0:00}:{1:00}", i, 2 * i) : "--:--", time.text);
			}
		}
	}

	[Fact]
	public void BossStagesFollowItsHealthAndThePossessedType ()
	{
		World.Load ("Level07");
		World.Frames (1);
		GameObject boss = World.Find ("Endboss");
		SpawnManager spawn = boss.GetComponent<SpawnManager> ();
		StateSwitch body = World.Find ("Enemy_grenadeLauncher(Clone)").GetComponent<StateSwitch> ();
		body.DoTakeOver (World.Player);
		// Quotas flattens the stages into pistol, MG and grenade launcher counts per stage.
		Assert.Equal (new[] { 1, 0, 1, 1, 1, 1, 2, 1, 1, 2, 2, 1 }, Quotas (spawn));
		World.Frames (1);
		body.DoLeave (false, Vector3.zero);
		// After the grenade launcher body is left, each stage's grenade launcher count is one
		// higher, for example stage 1 goes from 1, 0, 1 to 1, 0, 2.
		Assert.Equal (new[] { 1, 0, 2, 1, 1, 2, 2, 1, 2, 2, 2, 2 }, Quotas (spawn));

		// 400 health: 80 %, 70 %, 40 %, 10 %.
		StageRequ[] stages = { spawn.stage1, spawn.stage2, spawn.stage3, spawn.stage4 };
		// The damage adds up to 80, 120, 240 and 360, leaving health at 320, 280, 160 and 40.
		int[] damage = { 80, 40, 120, 120 };
		BossBeamController beams = boss.GetComponent<BossBeamController> ();
		for (int i = 0; i < 4; i++) {
			boss.GetComponent<HealthScriptBoss> ().AdjustHealth (damage [i]);
			World.Frames (1);
			Assert.Same (stages [i], Private<StageRequ> (spawn, "currentStage"));
			// The beam interval is expected to drop by one per stage: 5, 4, 3, 2.
			Assert.Equal (5 - i, Private<float> (beams, "timeBetween"));
		}
	}

	[Fact]
	public void HeapGivesTheCheapestNodeFirst ()
	{
		// Each row is gCost, hCost. The expected order ranks nodes by their sum, so node 5 (2 + 0)
		// comes first.
		float[,] costs = { { 5, 0 }, { 1, 3 }, { 8, 0 }, { 3, 1 }, { 9, 0 }, { 2, 0 }, { 7, 0 }, { 6, 0 } };
		List<PolyNav2D.PathNode> nodes = new List<PolyNav2D.PathNode> ();
		Heap<PolyNav2D.PathNode> heap = new Heap<PolyNav2D.PathNode> (8);
		for (int i = 0; i < 8; i++) {
			nodes.Add (new PolyNav2D.PathNode (Vector2.zero) { gCost = costs [i, 0], hCost = costs [i, 1] });
			heap.Add (nodes [i]);
		}
		// Node 5 is removed before any cost changes.
		List<PolyNav2D.PathNode> order = new List<PolyNav2D.PathNode> { heap.RemoveFirst () };
		Assert.False (heap.Contains (order [0]));
		Assert.True (heap.Contains (nodes [4]));
		// Node 4 drops from 9 to 0 while inside the heap. Only the UpdateItem call lets it come
		// out next.
		nodes [4].gCost = 0;
		heap.UpdateItem (nodes [4]);
		while (heap.Count > 0) order.Add (heap.RemoveFirst ());
		// Equal costs: the lower hCost first.
		Assert.Equal (new[] { 5, 4, 3, 1, 0, 7, 6, 2 }, order.Select (n => nodes.IndexOf (n)));
	}

	[Fact]
	public void MapFindsTheShortestWayRoundAWallAndNoneIntoOne ()
	{
		World.Load ("Level01");
		PolyNav2D map = World.Find ("PolyNav").GetComponent<PolyNav2D> ();
		Vector2[] path = null;
		bool found = false;
		System.Action<Vector2[], bool> answer = (p, f) => { path = p; found = f; };
		Vector2 from = new Vector2 (-2.2f, -1.3f), to = new Vector2 (2.2f, 1.3f);
		// The answer arrives through the callback, and only after frames pass, so the asserts wait
		// two frames.
		map.FindPath (from, to, answer);
		World.Frames (2);
		Assert.True (found);
		Assert.True (path [0] == from && path [path.Length - 1] == to);
		// Under the wall at x -0.6 (y -0.5..0.5), by its corner node (-0.45, -0.6); over it is longer.
		Assert.Equal (5.1456f, Length (path), 3);

		// A target inside a wall is answered at once, before any frame, with found false and an
		// empty path.
		map.FindPath (Vector2.zero, new Vector2 (-0.6f, 0.2f), answer);
		Assert.False (found);
		Assert.Empty (path);
		// found is set to true first, so the next assert shows that the callback really wrote
		// false.
		found = true;
		map.FindPath (Vector2.zero, new Vector2 (3f, 0), answer);
		World.Frames (2);
		Assert.False (found);
		Assert.Empty (path);

		// Four boxes where a node first reached the long way round is reached again more cheaply:
		// only when it is ranked anew does the search take the short way between the middle boxes.
		GameObject boxes = new GameObject ("PolyNav");
		// Each group of four values is one box: x, y, width, height.
		float[] b = { -1.1f, -1.1f, 0.8f, 0.8f, 0.6f, -1f, 0.6f, 0.7f, -0.6f, 0, 0.8f, 0.3f, -1.3f, -0.6f, 0.7f, 0.8f };
		for (int i = 0; i < b.Length; i += 4) {
			GameObject wall = new GameObject ("Wall");
			wall.transform.SetParent (boxes.transform, false);
			wall.transform.localPosition = new Vector3 (b [i], b [i + 1], 0);
			wall.AddComponent<BoxCollider2D> ().size = new Vector2 (b [i + 2], b [i + 3]);
		}
		// A fresh PolyNav2D builds its map from the four child box colliders.
		boxes.AddComponent<PolyNav2D> ().FindPath (new Vector2 (-1.3f, 1.7f), new Vector2 (-0.6f, -1.7f), answer);
		World.Frames (2);
		Assert.Equal (3.9159f, Length (path), 3);
	}

	/// <summary>
	/// Sums the straight segments between consecutive points. An empty or one-point path gives 0.
	/// </summary>
	static float Length (Vector2[] path)
	{
		float length = 0;
		for (int i = 1; i < path.Length; i++) length += Vector2.Distance (path [i - 1], path [i]);
		return length;
	}

	[Fact]
	public void ShotsWaitTheirCooldownAndTheMgFiresFour ()
	{
		World.Load ("Level01");
		World.Frames (1);
		// Pistol and MG shots are told apart by side: ShotsOn(1) counts shots right of x 0,
		// ShotsOn(-1) counts those to its left.
		Shots pistol = World.Find ("Enemy_pistol(Clone)").GetComponent<Shots> ();
		Shots mg = World.Find ("Enemy_mg(Clone)").GetComponent<Shots> ();
		pistol.Shoot (false);
		mg.Shoot (false);
		World.Frames (1);
		// No shot may appear yet, as both weapons are still in their cooldown.
		Assert.Equal (0, ShotsOn (1) + ShotsOn (-1));
		Until (0.55f);
		pistol.Shoot (false);
		mg.Shoot (false);
		World.Frames (1);
		// Fired one frame after the last shot, this pistol shot is expected to be blocked by the
		// cooldown.
		pistol.Shoot (false);
		Until (1.1f);
		pistol.Shoot (false);
		mg.Shoot (false);
		World.Frames (1);
		Assert.Equal (1, ShotsOn (1));
		// The MG is expected to put four shots out per trigger.
		Assert.Equal (4, ShotsOn (-1));
		Until (1.4f);
		pistol.Shoot (true);
		World.Frames (1);
		// With Shoot(true), the right side must hold one enemy-layer shot and one player-layer
		// shot, in that order.
		Assert.Equal (new[] { "ShotsEnemy", "ShotsPlayer" }, Shot ().Where (g => g.transform.position.x > 0).Select (g => LayerMask.LayerToName (g.layer)));
	}

	[Fact]
	public void GrenadeExplodesOnceWhenTimerAndContactMeet ()
	{
		World.Load ("Level01");
		World.Frames (1);
		GameObject enemy = World.Find ("Enemy_pistol(Clone)");
		Transform grenade = (Transform)Object.Instantiate (enemy.GetComponent<Shots> ().grenadePrefab, enemy.transform.position, Quaternion.identity);
		// With a zero timer and a 0.01 s physics step, two frames must destroy the grenade and
		// leave exactly one explosion.
		grenade.GetComponent<Grenade> ().timeTillExplosion = 0;
		Time.fixedDeltaTime = 0.01f;
		World.Frames (2);
		Assert.True (grenade == null);
		Assert.Equal (1, Engine.objects.Count (g => g.name == "Explosion(Clone)"));
	}

	[Fact]
	public void ALeftBodyRefusesTakeoverUntilItsCooldownEnds ()
	{
		World.Load ("Level01");
		World.Frames (1);
		GameObject body = World.Find ("Enemy_pistol(Clone)");
		StateSwitch state = body.GetComponent<StateSwitch> ();
		state.DoTakeOver (World.Player);
		World.Frames (1);
		// The mouse is aimed before the body is left.
		World.Aim (new Vector3 (1.1f, 1f, 0));
		state.DoLeave (false, Vector3.zero);
		float left = Time.time;
		// Read after the leave, this is the object the player now controls.
		GameObject player = World.Player;
		// At 1.8 s after leaving, the takeover is refused and the tag stays "Enemy". At 2.1 s it
		// succeeds.
		Until (left + 1.8f);
		state.DoTakeOver (player);
		Assert.Equal ("Enemy", body.tag);
		Until (left + 2.1f);
		state.DoTakeOver (player);
		Assert.Equal ("Player", body.tag);
	}

	[Fact]
	public void CameraShakeSlowMotionAndPixelSnapping ()
	{
		World.Load ("Level01");
		World.Frames (1);
		Camera cam = Camera.main;
		Vector3 rest = new Vector3 (0, 0, -10);
		CameraShake shake = cam.GetComponent<CameraShake> ();
		// After these two calls, the camera is expected to be back at rest six frames later.
		shake.Shake (0f, 0.2f);
		shake.Shake (0.05f, 1f);
		World.Frames (6);
		Assert.True (cam.transform.localPosition == rest);
		World.Seconds (0.2f);
		// This shake, started 12 frames later, must move the camera. It must be back at rest 15
		// frames after that.
		shake.Shake (0.05f, 0.2f);
		World.Frames (6);
		Assert.False (cam.transform.localPosition == rest);
		World.Seconds (0.25f);
		Assert.True (cam.transform.localPosition == rest);

		SlowMotion slow = cam.GetComponent<SlowMotion> ();
		Time.fixedDeltaTime = 0.01f;
		// Expected values: time scale 0.25 with a fixed step of 0.005, which is 0.02 × 0.25 and
		// not the 0.01 set just before. After 20 more frames both return to 1 and 0.02.
		slow.DoSlowMotion (0.25f, 0.5f);
		World.Frames (21);
		Assert.Equal (new[] { 0.25f, 0.005f }, new[] { Time.timeScale, Time.fixedDeltaTime });
		World.Frames (20);
		Assert.Equal (new[] { 1f, 0.02f }, new[] { Time.timeScale, Time.fixedDeltaTime });

		// 1080 pixels over the view's 2 units.
		Camera2DFollow follow = World.Find ("Camera").GetComponent<Camera2DFollow> ();
		// 540 pixels per unit: 0.1234 × 540 = 66.6, rounded to 67 pixels. The negative value
		// rounds symmetrically.
		Assert.Equal (67 / 540f, follow.RoundToNearestPixel (0.1234f, cam), 5);
		Assert.Equal (-67 / 540f, follow.RoundToNearestPixel (-0.1234f, cam), 5);
		Screen.SetResolution (1280, 720, false);
		// At 720 pixels high there are 360 pixels per unit: 0.1234 × 360 = 44.4, rounded to 44.
		Assert.Equal (44 / 360f, follow.RoundToNearestPixel (0.1234f, cam), 5);

		// MoveTo: the snapped camera stops a few pixels short of the point, and follows again 20 s on.
		GameObject spot = new GameObject ("Spot");
		// The z of 5 does not matter, as the check uses a 2D distance.
		spot.transform.position = new Vector3 (0.6f, 0.3f, 5f);
		follow.MoveTo (spot);
		World.Seconds (3);
		Assert.True (Vector2.Distance (follow.transform.position, spot.transform.position) < 0.06f);
		Assert.True (Private<bool> (follow, "movingTo"));
		// Together with the earlier 3 s this makes 21 s, past the point where following resumes.
		World.Seconds (18);
		Assert.False (Private<bool> (follow, "movingTo"));
	}

	[Fact]
	public void ResolutionWrapsRoundAndDefaultsRestoreTheOptions ()
	{
		World.Load ("Titel");
		World.Frames (1);
		// Windowed mode is set first, so each click shows only the resolution.
		Shell.Run ("toggle FullScreenToggle off");
		Text label = World.Find ("ResolutionButton").GetComponentInChildren<Text> ();
		List<string> shown = new List<string> ();
		for (int i = 0; i < 4; i++) {
			Shell.Run ("click ResolutionButton");
			shown.Add (label.text + (Screen.fullScreen ? " full" : "") + "=" + Screen.width + "x" + Screen.height);
		}
		// Four clicks go 720, 900, 1080, then wrap back to 720.
		Assert.Equal (new[] { "1280 x 720=1280x720", "1600 x 900=1600x900", "1920 x 1080=1920x1080", "1280 x 720=1280x720" }, shown);

		Shell.Run ("slider MusicSlider -20");
		Shell.Run ("slider EffectsSlider -30");
		Shell.Run ("toggle ImageEffectsToggle off");
		// Defaults must restore volumes to 0 in the mixer, sliders and PlayerPrefs, turn image
		// effects and bloom back on, and set full screen at 1920 x 1080.
		Shell.Run ("click DefaultsButton");
		Options options = World.Find ("Options").GetComponent<Options> ();
		float music, effects;
		options.masterMixer.GetFloat ("VolumeMusic", out music);
		options.masterMixer.GetFloat ("VolumeEffects", out effects);
		Assert.Equal (new[] { 0f, 0f, 0f, 0f, 0f, 0f }, new[] { music, effects, options.musicSlider.value, options.effectsSlider.value,
		                                                       PlayerPrefs.GetFloat ("VolumeMusic"), PlayerPrefs.GetFloat ("VolumeEffects") });
		Assert.True (options.imageEffectsToggle.isOn && PlayerPrefs.GetInt ("ImageEffects") == 1 && ImageEffectManager.instance.bloom.enabled);
		Assert.True (Screen.fullScreen && World.Find ("FullScreenToggle").GetComponent<Toggle> ().isOn);
		Assert.Equal ("1920 x 1080=1920x1080", label.text + "=" + Screen.width + "x" + Screen.height);
	}

	[Fact]
	public void IndicatorSitsOnThePaddedSideEdge ()
	{
		World.Load ("Level01");
		World.Frames (1);
		GameObject enemy = World.Find ("Enemy_pistol(Clone)");
		Transform indicator = enemy.transform.FindChild ("Canvas").FindChild ("Indicator");
		// The view is 2 * 16/9 units wide; padding 0.2.
		float halfWidth = (32f / 9 - 0.2f) / 2;
		foreach (float x in new[] { 3f, -3f }) {
			enemy.transform.position = new Vector3 (x, 0.5f, 0);
			World.Frames (1);
			Vector3 p = enemy.transform.position - Camera.main.transform.position;
			float edge = x > 0 ? halfWidth : -halfWidth;
			Assert.True (indicator.gameObject.activeSelf);
			Assert.Equal (edge, indicator.position.x - Camera.main.transform.position.x, 3);
			// The y offset scales along the line from the camera to the enemy: p.y / p.x × edge.
			Assert.Equal (p.y / p.x * edge, indicator.position.y - Camera.main.transform.position.y, 3);
		}
		// At x 1 the enemy is inside the view, so the indicator must be hidden.
		enemy.transform.position = new Vector3 (1f, 0.5f, 0);
		World.Frames (1);
		Assert.False (indicator.gameObject.activeSelf);
	}

	[Fact]
	public void TimerSplitsMinutesAndSeconds ()
	{
		World.Load ("Titel");
		// At time scale 60, each frame adds one game second, so 125 frames add 125 s. One frame at
		// 42 then adds 0.7 s.
		Time.timeScale = 60;
		World.Frames (125);
		Time.timeScale = 42;
		World.Frames (1);
		Assert.Equal (125.7f, Timer.instance.GetTime (), 3);
		// 125.7 s is 2 minutes and 5 whole seconds.
		Assert.Equal (new[] { 2f, 5f }, new[] { Timer.instance.GetMinutes (), Timer.instance.GetSeconds () });
	}

	[Fact]
	public void KnockBackBlocksWalkingThenRestoresThePlayerLayer ()
	{
		World.Load ("Level01");
		World.Frames (1);
		GameObject player = World.Player;
		// The layer is set to Invincible by hand, so the test can see the knockback restore
		// "Player".
		player.layer = LayerMask.NameToLayer ("Invincible");
		Input.SetKey (KeyCode.D, true);
		player.GetComponent<KnockBack> ().StartKnockback (new Vector3 (0, 1, 0));
		World.Seconds (0.25f);
		Assert.Equal ("Invincible", LayerMask.LayerToName (player.layer));
		// While D is held, the player rises with x still 0, so walking is blocked during the
		// knockback.
		Assert.True (player.transform.position.y > 0.05f && player.transform.position.x == 0);
		// After 0.1 s more, the layer must be "Player" again and walking must have moved the
		// player right.
		World.Seconds (0.1f);
		Assert.Equal ("Player", LayerMask.LayerToName (player.layer));
		Assert.True (player.transform.position.x > 0);
	}

	/// <summary>
	/// Order: pistol, MG, grenade launcher.
	/// </summary>
	static int[] Types (GameManager gm) { return new[] { gm.GetEnemiesPistol (), gm.GetEnemiesMg (), gm.GetEnemiesGrenadeLauncher () }; }

	static int[] Quotas (SpawnManager s)
	{
		// Twelve values: stage 1 to 4, each as pistol, MG, grenade launcher.
		return new[] { s.stage1, s.stage2, s.stage3, s.stage4 }.SelectMany (q => new[] { q.enemiesPistol, q.enemiesMG, q.enemiesGrenadeLauncher }).ToArray ();
	}

	// Read only where the game shows the value too late for a short test.
	static T Private<T> (object o, string field) { return (T)o.GetType ().GetField (field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue (o); }

	/// <summary>
	/// Holds Space for one frame and releases it for one frame, so a press and a release both
	/// occur.
	/// </summary>
	static void Space ()
	{
		Input.SetKey (KeyCode.Space, true);
		World.Frames (1);
		Input.SetKey (KeyCode.Space, false);
		World.Frames (1);
	}

	/// <summary>
	/// Steps whole frames until game time reaches the given value, so the check runs at the first
	/// frame at or after it.
	/// </summary>
	static void Until (float time) { while (Time.time < time) Engine.Frame (); }

	/// <summary>
	/// Matches shots by their clone name in the engine's object list.
	/// </summary>
	static IEnumerable<GameObject> Shot () { return Engine.objects.Where (g => g.name == "Shot(Clone)"); }

	static int ShotsOn (int side) { return Shot ().Count (g => g.transform.position.x * side > 0); }
}
