/*
 * Plays the game's scenes frame by frame and checks what each job of play should lead to. The game
 * is driven only through simulated keys, mouse buttons, aim points and shell clicks. Each test
 * loads a scene, holds or releases input, advances time with World.Frames or World.Seconds, and
 * then reads the result back. It reads through singletons such as GameManager.instance,
 * UI_Static.instance and Timer.instance, through objects found by name, and through PlayerPrefs. A
 * key stays held until it is set false, so Possess and Press release theirs, while WalkTo leaves
 * its keys held for the caller.
 */
using System.Collections.Generic;
using System.Linq;
using Kino;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

// Jobs 1-9 of JOBS.md, each played from the start on the example's scenes.
public class LevelJobsTests
{
	// Loads the scene and walks with the key until the player has taken over an enemy.
	static GameObject Possess (string scene, KeyCode key)
	{
		World.Load (scene);
		Input.SetKey (key, true);
		// Gives up after 150 frames without a takeover rather than looping forever. In that case
		// it returns whatever World.Player is, so a failed walk shows up later as a wrong body
		// name or state in the caller's asserts.
		for (int i = 0; i < 150 && !GameManager.instance.GetPlayerIsInEnemy (); i++) World.Frames (1);
		Input.SetKey (key, false);
		return World.Player;
	}

	// Runs the frames and returns every object of that name that showed up on the way.
	static List<GameObject> Watch (float seconds, string name)
	{
		List<GameObject> seen = new List<GameObject> ();
		// Runs seconds × 60 single frames, so Watch(1f, ...) gives 60 frames. It checks after
		// every frame so short-lived shots are still caught, and the Contains check keeps an
		// object that stays alive from being listed twice.
		for (int i = 0; i < seconds * 60; i++) {
			World.Frames (1);
			seen.AddRange (Engine.objects.Where (g => g.name == name && g.activeInHierarchy && !seen.Contains (g)));
		}
		return seen;
	}

	// Holds the keys that walk the player toward the point.
	static void WalkTo (Vector3 point)
	{
		Vector3 d = point - World.Player.transform.position;
		// A dead zone of 0.02 units per axis stops the player from jittering across the target.
		// For example, a difference of (0.01, -0.5) holds only S. The caller must call this again
		// each frame.
		Input.SetKey (KeyCode.D, d.x > 0.02f);
		Input.SetKey (KeyCode.A, d.x < -0.02f);
		Input.SetKey (KeyCode.W, d.y > 0.02f);
		Input.SetKey (KeyCode.S, d.y < -0.02f);
	}

	// One frame with the key (or mouse button) down.
	static void Press (KeyCode key)
	{
		Input.SetKey (key, true);
		World.Frames (1);
		Input.SetKey (key, false);
	}

	/// <summary>
	/// Counts active objects carrying a T. It is used to show that a scene load left exactly one of
	/// each manager.
	/// </summary>
	static int Live<T> () where T : Component { return Engine.objects.Count (g => g.activeInHierarchy && g.GetComponent<T> () != null); }

	// A component on a child, by path ("Canvas/HealthBar").
	static T Part<T> (GameObject go, string path) where T : Component
	{
		Transform t = go.transform;
		// Each path segment goes one level down. A missing name leaves t null, so the next
		// FindChild or the final GetComponent throws.
		foreach (string name in path.Split ('/')) t = t.FindChild (name);
		return t.GetComponent<T> ();
	}

	[Fact]
	public void Job01_LevelStart ()
	{
		World.Load ("Level01");
		// Two frames in, the fade still covers the screen and the timer reads 00:00. After 1.2 s
		// the fade is off and the timer shows one whole second.
		World.Frames (2);
		Image fade = SceneManager_Level.instance.fadeImage;
		Assert.True (fade.enabled && fade.color.a > 0.9f);
		Assert.Equal ("00:00", UI_Static.instance.timerText.text);
		World.Seconds (1.2f);
		Assert.False (fade.enabled);
		Assert.Equal ("00:01", UI_Static.instance.timerText.text);
		Assert.Equal ("03", UI_Static.instance.enemiesText.text);
		Assert.Equal (3, GameManager.instance.GetEnemyCount ());
		// Reaching a level stores it under its scene name as 1. Job13's level select reads these
		// keys.
		Assert.Equal (1, PlayerPrefs.GetInt ("Level01"));

		// The next level keeps the managers, makes a new timer and runs the level-start calls again.
		GameManager gm = GameManager.instance;
		// The second load must keep the same GameManager, leave exactly one of each manager,
		// restart the timer near zero and show the fade again.
		SceneManager.LoadScene ("Level02");
		World.Frames (2);
		Assert.Same (gm, GameManager.instance);
		Assert.Equal (new[] { 1, 1, 1, 1 }, new[] { Live<GameManager> (), Live<SceneManager_Level> (), Live<Timer> (), Live<ImageEffectManager> () });
		Assert.Equal (3, gm.GetEnemyCount ());
		Assert.Equal (1, PlayerPrefs.GetInt ("Level02"));
		Assert.True (fade.enabled && fade.color.a > 0.9f);
		// ImageEffectManager must hold the bloom of the new scene's main camera, not the one from
		// Level01.
		Assert.Same (Camera.main.GetComponent<BloomOptimized> (), ImageEffectManager.instance.bloom);
		Assert.True (Timer.instance.GetTime () < 0.1f);
	}

	[Fact]
	public void Job02_WalkingAndCamera ()
	{
		World.Load ("Level01");
		GameObject p = World.Player;
		Transform gfx = p.transform.FindChild ("Graphics");
		Animator anim = gfx.GetComponent<Animator> ();
		Input.SetKey (KeyCode.D, true);
		World.Seconds (0.4f);
		Assert.InRange (p.transform.position.x, 0.5f, 0.6f);
		// Facing follows the sign of the Graphics child's x scale: positive after walking right,
		// negative after walking left.
		Assert.True (gfx.localScale.x > 0);
		Assert.Equal (1f, anim.GetFloat ("isWalking"));
		Input.SetKey (KeyCode.D, false);
		Input.SetKey (KeyCode.A, true);
		World.Seconds (0.2f);
		Assert.True (gfx.localScale.x < 0);
		Input.SetKey (KeyCode.A, false);
		World.Seconds (1f);
		Assert.Equal (0f, anim.GetFloat ("isWalking"));
		// After a second with no keys, walking is 0 and the camera has reached CamPoint within
		// 0.02.
		Vector3 cam = GameObject.Find ("Camera").transform.position;
		Transform point = p.transform.FindChild ("CamPoint");
		Assert.Same (point, GameObject.Find ("Camera").GetComponent<Camera2DFollow> ().target);
		Assert.True (point.position.x > 0.1f && Vector2.Distance (cam, point.position) < 0.02f);
		// The camera x must lie on a 1/540-unit grid: x × 540 equals its rounded value to three
		// decimals. For example, x = 0.25 gives 135.
		Assert.Equal (Mathf.Round (cam.x * 540), cam.x * 540, 3);
	}

	[Fact]
	public void Job03_TakingOverAnEnemy ()
	{
		GameObject body = Possess ("Level01", KeyCode.D);
		// Walking right reaches the pistol enemy first. Its body becomes the player, and the old
		// player object is removed.
		Assert.Equal ("Enemy_pistol(Clone)", body.name);
		Assert.Same (body.transform.FindChild ("CamPoint"), GameObject.Find ("Camera").GetComponent<Camera2DFollow> ().target);
		Assert.Null (World.Find ("Player(Clone)"));
		Assert.Equal ("Player", LayerMask.LayerToName (body.layer));
		Assert.False (body.GetComponent<AI> ().enabled || body.GetComponent<PolyNavAgent> ().enabled || body.GetComponent<MoveBetween> ().enabled);
		Assert.True (body.GetComponent<PlayerInput> ().enabled && body.GetComponent<PlayerInputShooting> ().enabled);
		Shots shots = body.GetComponent<Shots> ();
		// The values are rounded to three decimals before comparison, because the possessed stats
		// are 1.2, 3 and 0.4. Job06 shows them back at 0.8, 2 and 0.8 after leaving.
		Assert.Equal (new[] { 1.2f, 3f, 0.4f }, new[] { body.GetComponent<Movement> ().speed, shots.shotSpeed, shots.shootingRate }.Select (v => Mathf.Round (v * 1000) / 1000));
		Assert.True (Part<SpriteRenderer> (body, "MaskIndicator").enabled);
		Assert.Equal (2, GameManager.instance.GetEnemyCount ());
		// Two frames after the takeover, time runs at 0.3 with glitch and fisheye on. Two seconds
		// later the time scale is back at 1 and the duration bar has drained to 0.7–0.9.
		World.Frames (2);
		Assert.Equal (0.3f, Time.timeScale, 3);
		Assert.True (Camera.main.GetComponent<AnalogGlitch> ().colorDrift > 0 && Camera.main.GetComponent<Fisheye> ().strengthX > 0);
		Image bar = Part<Image> (body, "Canvas/DurationBar");
		Assert.True (bar.enabled);
		Assert.InRange (bar.fillAmount, 0.99f, 1f);
		World.Seconds (2);
		Assert.InRange (bar.fillAmount, 0.7f, 0.9f);
		Assert.Equal (1f, Time.timeScale);
	}

	[Fact]
	public void Job04_Shooting ()
	{
		GameObject body = Possess ("Level01", KeyCode.D);
		Shots shots = body.GetComponent<Shots> ();
		World.Seconds (0.5f);
		Vector3 from = body.transform.position, aim = from + new Vector3 (0, 1.5f, 0);
		World.Aim (aim);
		Input.SetMouseButton (0, true);
		World.Frames (1);
		// The first shot moves the camera off its rest local position (0, 0, -10), i.e. it shakes.
		Assert.NotEqual (new Vector3 (0, 0, -10), Camera.main.transform.localPosition);
		List<GameObject> pistol = Watch (1f, "Shot(Clone)");
		Input.SetMouseButton (0, false);
		// Holding fire for one second (60 frames) gives three pistol shots. The third flies
		// straight up toward the aim, and the body is pushed down, away from it.
		Assert.Equal (3, pistol.Count);
		Assert.Equal ("ShotsPlayer", LayerMask.LayerToName (pistol [0].layer));
		Assert.Equal ("Characters", pistol [0].GetComponent<TrailRenderer> ().sortingLayerName);
		Assert.True (pistol [2].GetComponent<Rigidbody2D> ().velocity.normalized.y > 0.99f);
		Assert.True (body.transform.position.y < from.y);
		Assert.NotNull (World.Find ("ShotImpact(Clone)"));

		// The same body fires the other two kinds: one click each.
		shots.enemyType = Shots.EnemyType.Mg;
		World.Seconds (0.5f);
		Input.SetMouseButton (0, true);
		World.Frames (1);
		Input.SetMouseButton (0, false);
		// Except drops the earlier pistol shots that are still alive, so only the Mg burst of four
		// is counted.
		Assert.Equal (4, Watch (0.6f, "Shot(Clone)").Except (pistol).Count ());

		// The grenade pulses, then explodes on its time into pieces on the player's shot layer.

		shots.enemyType = Shots.EnemyType.GranateLauncher;
		World.Seconds (0.5f);
		Input.SetMouseButton (0, true);
		World.Frames (1);
		Input.SetMouseButton (0, false);
		GameObject grenade = Engine.objects.Last (g => g.name == "Grenade(Clone)");
		World.Seconds (1.1f);
		Assert.Contains ("Pulse", grenade.GetComponent<Animator> ().triggers);
		Vector3 at = grenade.transform.position;
		// Records the grenade's position every frame until it compares equal to null once
		// destroyed. This gives the explosion point; pieces are then searched within 0.4 of it.
		for (int i = 0; i < 150 && grenade != null; i++, World.Frames (1)) at = grenade.transform.position;
		GameObject[] pieces = Engine.objects.Where (g => g.name == "ExplosionPiece(Clone)" && Vector2.Distance (g.transform.position, at) < 0.4f).ToArray ();
		Assert.NotEmpty (pieces);
		Assert.All (pieces, g => Assert.Equal ("ShotsPlayer", LayerMask.LayerToName (g.layer)));
	}

	[Fact]
	public void Job05_DamageAndDeathOfEnemies ()
	{
		Possess ("Level01", KeyCode.D);
		GameObject enemy = World.Find ("Enemy_grenadeLauncher(Clone)");
		HealthScript health = enemy.GetComponent<HealthScript> ();
		Input.SetMouseButton (0, true);
		// The launcher starts at 30 health. Fire continues, re-aimed each frame at the moving
		// enemy, until the first hit or 300 frames.
		for (int i = 0; i < 300 && health.GetCurrentHealth () == 30; i++) {
			World.Aim (enemy.transform.position);
			World.Frames (1);
		}
		Assert.Equal (20, health.GetCurrentHealth ());
		World.Frames (2);
		// One hit costs 10, so 30 → 20 and the bar shows 20/30 ≈ 0.667. Meanwhile the sprite flash
		// is full and the enemy is knocked back.
		Assert.Equal (2 / 3f, Part<Image> (enemy, "Canvas/HealthBar").fillAmount, 3);
		Assert.Equal (1f, enemy.GetComponentInChildren<SpriteRenderer> ().material.GetFloat ("_FlashAmount"));
		Assert.True (enemy.GetComponent<Rigidbody2D> ().velocity.magnitude > 0.1f);
		// Keeps firing until the enemy object is destroyed, capped at 300 frames.
		for (int i = 0; i < 300 && enemy != null; i++) {
			World.Aim (enemy.transform.position);
			World.Frames (1);
		}
		Input.SetMouseButton (0, false);
		Assert.Equal (1, GameManager.instance.GetEnemyCount ());
		Assert.Equal ("02", UI_Static.instance.enemiesText.text);
		Assert.Contains ("Flash", UI_Static.instance.GetComponent<Animator> ().triggers);
		Rigidbody2D corpse = World.Find ("Enemy_dead(Clone)").GetComponent<Rigidbody2D> ();
		Assert.True (corpse.velocity.magnitude > 0.1f);
		// The splatter decal appears only after the corpse has come to rest, which must happen
		// within 2 s. Its sprite is one picked from SpriteRandomize's list.
		Assert.Null (World.Find ("SplatterDecal(Clone)"));
		World.Seconds (2);
		Assert.Equal (Vector2.zero, corpse.velocity);
		SpriteRenderer decal = World.Find ("SplatterDecal(Clone)").GetComponent<SpriteRenderer> ();
		Assert.Contains (decal.sprite, decal.GetComponent<SpriteRandomize> ().spriteList);

		// Two shots from the left, the killing one from the right: the corpse flies along the last.
		World.Load ("Level01");
		World.Frames (1);
		enemy = World.Find ("Enemy_grenadeLauncher(Clone)");
		// For side -1 the shot starts 0.1 left of the enemy and moves along +x. The last shot,
		// side 1, starts 0.1 right and moves along -x, hence the negative corpse velocity. Three
		// hits at 10 each use up the 30 health.
		foreach (float side in new[] { -1f, -1f, 1f }) {
			Transform shot = (Transform)Object.Instantiate (enemy.GetComponent<Shots> ().shotPrefab, enemy.transform.position + new Vector3 (side * 0.1f, 0, 0), Quaternion.identity);
			shot.GetComponent<ShotsMovement> ().SetShotDirection (new Vector3 (-side, 0, 0));
			shot.GetComponent<ShotsMovement> ().SetShotSpeed (2f);
			World.Seconds (0.2f);
		}
		Assert.True (World.Find ("Enemy_dead(Clone)").GetComponent<Rigidbody2D> ().velocity.x < -0.1f);
	}

	[Fact]
	public void Job06_LeavingABody ()
	{
		GameObject body = Possess ("Level01", KeyCode.D);
		World.Seconds (0.5f);
		World.Aim (body.transform.position - new Vector3 (1, 0, 0));
		// Right mouse for one frame, aimed 1 unit left of the body, makes a new player that flies
		// left. The new player stays on the Invincible layer for under 0.8 s, and the body turns
		// back into an enemy with its own stats.
		Press (KeyCode.Mouse1);
		GameObject p = World.Find ("Player(Clone)");
		Assert.Equal ("Enemy", body.tag);
		Assert.Equal ("Enemy", LayerMask.LayerToName (body.layer));
		Assert.True (body.GetComponent<AI> ().enabled && body.GetComponent<PolyNavAgent> ().enabled && body.GetComponent<MoveBetween> ().enabled);
		Assert.False (body.GetComponent<PlayerInput> ().enabled || body.GetComponent<PlayerInputShooting> ().enabled);
		Shots shots = body.GetComponent<Shots> ();
		Assert.Equal (new[] { 0.8f, 2f, 0.8f }, new[] { body.GetComponent<Movement> ().speed, shots.shotSpeed, shots.shootingRate });
		Assert.Equal (3, GameManager.instance.GetEnemyCount ());
		Assert.Equal ("Invincible", LayerMask.LayerToName (p.layer));
		Assert.True (p.GetComponent<Rigidbody2D> ().velocity.normalized.x < -0.99f);
		World.Seconds (0.8f);
		Assert.Equal ("Player", LayerMask.LayerToName (p.layer));

		// Walking back through the body within its cooldown does not take it.
		float closest = 1;
		// Forty frames of steering into the body must bring the player within 0.1 of it without a
		// takeover.
		for (int i = 0; i < 40; i++, World.Frames (1)) {
			WalkTo (body.transform.position);
			closest = Mathf.Min (closest, Vector2.Distance (p.transform.position, body.transform.position));
		}
		// Walking to the player's own position gives a zero difference, which releases all four
		// keys WalkTo left held.
		WalkTo (p.transform.position);
		Assert.True (closest < 0.1f);
		Assert.False (GameManager.instance.GetPlayerIsInEnemy ());

		// Shot out of a body: the new player flies along the hit.
		body = Possess ("Level01", KeyCode.D);
		Input.SetKey (KeyCode.A, true);
		// Walks the body left to x -0.9, then waits up to 300 frames for the possession to end.
		// The new player's flight must then match the body's last hit direction within 0.05.
		for (int i = 0; i < 200 && body.transform.position.x > -0.9f; i++) World.Frames (1);
		Input.SetKey (KeyCode.A, false);
		for (int i = 0; i < 300 && GameManager.instance.GetPlayerIsInEnemy (); i++) World.Frames (1);
		Vector2 flight = World.Find ("Player(Clone)").GetComponent<Rigidbody2D> ().velocity.normalized;
		Assert.True (Vector2.Distance (flight, body.GetComponent<Enemy_Collisions> ().GetHitDirection ()) < 0.05f);
	}

	[Fact]
	public void Job07_EnemyAIAndNavigation ()
	{
		World.Load ("Level01");
		Input.SetKey (KeyCode.D, true);
		World.Frames (20);
		Input.SetKey (KeyCode.D, false);
		// Over the next 2 s the pistol enemy closes to 0.1–0.3 of the player and fires on the
		// ShotsEnemy layer, taking health below 50. It faces and aims left (about 180°). The
		// launcher must have left the point (0.4, -1.3).
		GameObject p = World.Player, pistol = World.Find ("Enemy_pistol(Clone)"), launcher = World.Find ("Enemy_grenadeLauncher(Clone)");
		List<GameObject> shots = Watch (2f, "Shot(Clone)");
		Assert.InRange (Vector2.Distance (pistol.transform.position, p.transform.position), 0.1f, 0.3f);
		Assert.Equal ("ShotsEnemy", LayerMask.LayerToName (shots [0].layer));
		Assert.True (p.GetComponent<HealthScript> ().GetCurrentHealth () < 50);
		Assert.InRange (pistol.GetComponentInChildren<Enemy_Standard_Weapon> ().transform.eulerAngles.z, 170f, 190f);
		Assert.True (pistol.transform.FindChild ("Graphics").localScale.x < 0);
		Assert.True (Vector2.Distance (launcher.transform.position, new Vector2 (0.4f, -1.3f)) > 0.1f);

		// On Credits the agent follows the held mouse around the wall.
		World.Load ("Credits");
		Transform agent = World.Find ("Agent").transform;
		World.Aim (new Vector3 (0.8f, 0, 0));
		Input.SetMouseButton (0, true);
		float top = 0;
		// The largest |y| seen must pass 0.5, so the agent detours rather than going straight. It
		// must still end within 0.06 of (0.8, 0).
		for (int i = 0; i < 150; i++, World.Frames (1)) top = Mathf.Max (top, Mathf.Abs (agent.position.y));
		Assert.True (top > 0.5f && Vector2.Distance (agent.position, new Vector2 (0.8f, 0)) < 0.06f);
	}

	[Fact]
	public void Job08_PlayerDeathAndRestart ()
	{
		World.Load ("Level01");
		Input.SetKey (KeyCode.A, true);
		World.Frames (42);
		Input.SetKey (KeyCode.A, false);
		// Waits up to 300 frames for the player object to go. Right after that, the corpse still
		// moves and the game still counts the player alive until the corpse settles.
		for (int i = 0; i < 300 && World.Player != null; i++) World.Frames (1);
		Rigidbody2D corpse = World.Find ("Player_dead(Clone)").GetComponent<Rigidbody2D> ();
		Assert.True (corpse.velocity.magnitude > 0.1f && GameManager.instance.GetPlayerIsAlive ());
		for (int i = 0; i < 300 && GameManager.instance.GetPlayerIsAlive (); i++) World.Frames (1);
		Assert.Equal (Vector2.zero, corpse.velocity);
		World.Frames (1);
		Assert.NotNull (World.Find ("RestartButton"));
		// After death the timer is frozen: 1.5 s later both its value and its text are unchanged.
		float time = Timer.instance.GetTime ();
		string shown = UI_Static.instance.timerText.text;
		World.Seconds (1.5f);
		Assert.Equal (time, Timer.instance.GetTime ());
		Assert.Equal (shown, UI_Static.instance.timerText.text);

		// Restart gives a fresh level: no corpse, a new player, three enemies, and the timer
		// running again at 0.1–1 s.
		Shell.Run ("click RestartButton");
		World.Seconds (1);
		Assert.Null (World.Find ("Player_dead(Clone)"));
		Assert.NotNull (World.Find ("Player(Clone)"));
		Assert.True (GameManager.instance.GetPlayerIsAlive ());
		Assert.Equal (3, GameManager.instance.GetEnemyCount ());
		Assert.InRange (Timer.instance.GetTime (), 0.1f, 1f);
	}

	[Fact]
	public void Job09_ExecutionAndLevelClear ()
	{
		GameObject body = Possess ("Level01", KeyCode.D);
		AudioSource music = GameObject.Find ("Camera").GetComponent<SoundtrackController> ().mainLoop;
		// The other two enemies die (shooting them down is job 5's); with one left Space does nothing.
		World.Find ("Enemy_mg(Clone)").GetComponent<HealthScript> ().Kill ();
		Press (KeyCode.Space);
		Assert.Null (World.Find ("ExecuteImage"));
		Assert.False (GameManager.instance.GetPlayerSuccess ());
		World.Find ("Enemy_grenadeLauncher(Clone)").GetComponent<HealthScript> ().Kill ();
		World.Frames (1);
		// Once the last other enemy dies, the possessed body alone remains. The execute image
		// appears and the main music loop stops.
		Assert.NotNull (World.Find ("ExecuteImage"));
		Assert.False (music.isPlaying);

		// A stored best of 999 s must be overwritten with this run's time, to two decimals.
		PlayerPrefs.SetFloat ("TimeLevel01", 999);
		Press (KeyCode.Space);
		World.Seconds (1.5f);
		// The buttons appear only after 1.5 s. A second later the body has split into head and
		// body, a player is back, the count reads 00 and the music plays again.
		Assert.Null (World.Find ("NextLevelButton"));
		World.Seconds (1);
		Assert.True (body == null && World.Find ("Enemy_head(Clone)") && World.Find ("Enemy_body(Clone)") && World.Find ("Player(Clone)"));
		Assert.True (music.isPlaying);
		Assert.Equal ("00", UI_Static.instance.enemiesText.text);
		float time = Timer.instance.GetTime ();
		Assert.Equal (time, PlayerPrefs.GetFloat ("TimeLevel01"), 2);
		Assert.True (World.Find ("NextLevelButton") && World.Find ("RestartOnSuccessButton"));
		Shell.Run ("click NextLevelButton");
		World.Seconds (1);
		Assert.Equal ("Level02", Application.loadedLevelName);
		Assert.Equal (1, PlayerPrefs.GetInt ("Level02"));
	}
}
