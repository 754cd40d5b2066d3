// The game's scenes, built in code the way the editor's scene files hold them: objects, the game's
// components with their inspector values, prefabs under one inactive holder, and the UI events wired.
using System;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Kino;
using UnityStandardAssets.ImageEffects;
using UObject = UnityEngine.Object;

/// <summary>
/// Each scene is a builder method registered by name. Every build makes a new prefab holder and
/// refills the static prefab fields, so those fields point into the scene built last.
/// </summary>
public static class Scenes
{
	// The project's layers, from 8 on.
	static readonly string[] layers = { "Player", "Enemy", "Invincible", "ShotsPlayer", "ShotsEnemy", "Level", "Shield", "Corpses" };

	// The current scene's prefab holder and the prefabs that other prefabs and scene objects refer to.
	static GameObject holder, player, shot, grenade, shield, fx, deadPlayer, deadEnemy, head, bodyPart;

	public static void Register ()
	{
		// The names take layer slots 8 to 15, "Player" at 8 and "Corpses" at 15. They must be in
		// place before SetLayerMatrix, which looks layers up by name.
		for (int i = 0; i < layers.Length; i++) LayerMask.layerNames [8 + i] = layers [i];
		SetLayerMatrix ();
		SceneManager.AddScene ("Titel", Titel);
		for (int i = 1; i <= 6; i++) {
			// name and next are declared inside the loop, so each lambda keeps its own pair; i = 6
			// registers "Level06" leading to "Level07". Level07 is added separately because it
			// leads to "Credits" and holds the boss.
			string name = LevelName (i), next = LevelName (i + 1);
			SceneManager.AddScene (name, () => Level (name, next, false));
		}
		SceneManager.AddScene ("Level07", () => Level ("Level07", "Credits", true));
		SceneManager.AddScene ("Credits", Credits);
	}

	/// <summary>
	/// The "00" format pads to two digits, so 1 gives "Level01" and 7 gives "Level07".
	/// </summary>
	static string LevelName (int i) { return "Level" + i.ToString ("00"); }

	// Shots meet neither their own side nor each other; "Invincible" meets no enemy and no enemy shot;
	// shields take only the player's shots and grenades; corpses only lie on the walls.
	static void SetLayerMatrix ()
	{
		Ignore ("ShotsPlayer", "Player", "Invincible", "ShotsPlayer", "ShotsEnemy");
		Ignore ("ShotsEnemy", "Enemy", "ShotsEnemy", "Shield");
		Ignore ("Invincible", "Enemy", "ShotsEnemy");
		Ignore ("Shield", "Enemy", "Player", "Invincible", "Level", "Shield");
		Ignore ("Corpses", "Default", "Player", "Enemy", "Invincible", "ShotsPlayer", "ShotsEnemy", "Shield", "Corpses");
	}

	/// <summary>
	/// Physics2D.IgnoreLayerCollision works both ways, so each pair of layers needs listing only
	/// once.
	/// </summary>
	static void Ignore (string layer, params string[] others)
	{
		foreach (string other in others)
			Physics2D.IgnoreLayerCollision (LayerMask.NameToLayer (layer), LayerMask.NameToLayer (other));
	}

	// ---- helpers ---------------------------------------------------------------------------------

	static GameObject Obj (string name, GameObject parent = null, float x = 0, float y = 0, string tag = null, string layer = null)
	{
		GameObject go = new GameObject (name);
		// With worldPositionStays false, x and y end up local to the parent, or in world space
		// when there is none. z is always 0.
		if (parent != null) go.transform.SetParent (parent.transform, false);
		go.transform.localPosition = new Vector3 (x, y, 0);
		if (tag != null) go.tag = tag;
		// Tag and layer change only when given; otherwise the object keeps its defaults.
		if (layer != null) go.layer = LayerMask.NameToLayer (layer);
		return go;
	}

	static T Add<T> (GameObject go, Action<T> init = null) where T : Component
	{
		// init runs right after AddComponent, so every field it sets is in place before later
		// steps of the build refer to the component.
		T c = go.AddComponent<T> ();
		if (init != null) init (c);
		return c;
	}

	// An inspector field set by name, for the scripts with numbered fields.
	static void Set (object target, string field, object value) { target.GetType ().GetField (field).SetValue (target, value); }

	static GameObject Copy (GameObject prefab, float x, float y)
	{
		// The copy has no parent, so the inactive prefab holder does not hold it back. It is
		// placed at world (x, y, 0) without rotation.
		return (GameObject)UObject.Instantiate (prefab, new Vector3 (x, y, 0), Quaternion.identity);
	}

	static SpriteRenderer Art (GameObject go) { return Add<SpriteRenderer> (go, r => r.sprite = new Sprite ()); }

	static AudioSource Sound (GameObject go, float seconds, bool loop = false)
	{
		return Add<AudioSource> (go, a => {
			// A mono clip of seconds times 44100 samples at 44100 Hz, named after the object. For
			// example, 0.5 seconds gives 22050 samples, and the 120-second music loop gives
			// 5292000.
			a.clip = AudioClip.Create (go.name, (int)(seconds * 44100), 1, 44100, false);
			a.loop = loop;
		});
	}

	static Rigidbody2D Body (GameObject go, float drag, bool kinematic = false)
	{
		// The same drag slows both moving and turning. Gravity is off, so no body falls in the 2D
		// plane.
		return Add<Rigidbody2D> (go, b => { b.drag = drag; b.angularDrag = drag; b.isKinematic = kinematic; b.gravityScale = 0; });
	}

	static CircleCollider2D Circle (GameObject go, float radius, bool trigger = false)
	{
		return Add<CircleCollider2D> (go, c => { c.radius = radius; c.isTrigger = trigger; });
	}

	static BoxCollider2D Box (GameObject go, float w, float h, bool trigger = false)
	{
		return Add<BoxCollider2D> (go, c => { c.size = new Vector2 (w, h); c.isTrigger = trigger; });
	}

	static Text Label (string name, GameObject parent, string text) { return Add<Text> (Obj (name, parent), t => t.text = text); }

	static Image Picture (string name, GameObject parent, float x = 0, float y = 0)
	{
		return Add<Image> (Obj (name, parent, x, y), i => i.sprite = new Sprite ());
	}

	static Button Btn (string name, GameObject parent, string label, params UnityAction[] onClick)
	{
		GameObject go = Obj (name, parent);
		Add<Image> (go);
		Button b = Add<Button> (go);
		Label ("Text", go, label);
		// Listeners are added in the order given, so in these scenes the click sound always comes
		// before the action.
		foreach (UnityAction call in onClick) b.onClick.AddListener (call);
		return b;
	}

	static Slider Slide (string name, GameObject parent, float min, float max, float value)
	{
		// The range is set before the value, so the starting value is taken against the new range.
		return Add<Slider> (Obj (name, parent), s => { s.minValue = min; s.maxValue = max; s.value = value; });
	}

	// ---- what every scene holds ------------------------------------------------------------------

	// The camera rig, the prefab holder and the Loader with the manager prefabs.
	static void Common ()
	{
		SetLayerMatrix ();
		GameObject rig = Obj ("Camera");
		// The music is a 120-second looping clip on the rig called "Camera". Shell.Status finds
		// the rig by that name and reports music on while mainLoop plays.
		AudioSource music = Sound (rig, 120f, true);
		Add<SoundtrackController> (rig, s => s.mainLoop = music);
		// Tagged "MainCamera" so Camera.main finds it, which the shell's mouse command needs. The
		// z of -10 sets the camera in front of the play plane at z 0.
		GameObject camGo = Obj ("Main Camera", rig, 0, 0, "MainCamera");
		camGo.transform.localPosition = new Vector3 (0, 0, -10);
		// An orthographic size of 1 is half the view height, so the camera shows 2 units from top
		// to bottom.
		Camera cam = Add<Camera> (camGo, c => { c.orthographic = true; c.orthographicSize = 1f; });
		// The follow script moves the rig, and the camera rides along as its child.
		Add<Camera2DFollow> (rig, f => { f.mainCam = cam; f.smoothTime = 0.2f; });
		Add<CameraShake> (camGo, s => s.cam = cam);
		Add<SlowMotion> (camGo);
		Add<AnalogGlitch> (camGo);
		Add<Fisheye> (camGo);
		Add<BloomOptimized> (camGo);
		Add<VignetteAndChromaticAberration> (camGo);

		holder = Obj ("Prefabs");
		// Inactive, so nothing under the holder shows or runs. It only holds the prefabs that Copy
		// and the game's own scripts clone from.
		holder.SetActive (false);
		GameObject gm = Obj ("GameManager", holder);
		Add<GameManager> (gm);
		GameObject sm = Obj ("SceneManager_Level", holder);
		GameObject fadeCanvas = Obj ("FadeCanvas", sm);
		Add<Canvas> (fadeCanvas);
		Image fade = Add<Image> (Obj ("FadeImage", fadeCanvas), i => i.color = Color.black);
		Add<SceneManager_Level> (sm, s => { s.fadeImage = fade; s.fadeTime = 0.5f; });
		GameObject timer = Obj ("Timer", holder);
		Add<Timer> (timer);
		GameObject effects = Obj ("ImageEffectManager", holder);
		Add<ImageEffectManager> (effects);
		// The Loader stays active at the scene root and gets the four manager objects under the
		// holder as its prefab fields.
		Add<Loader> (Obj ("Loader"), l => {
			l.gameManagerPrefab = gm;
			l.sceneManagerPrefab = sm;
			l.timerPrefab = timer;
			l.imageEffectManagerPrefab = effects;
		});
	}

	// ---- the level prefabs -----------------------------------------------------------------------

	// A short-lived effect: impacts, explosion pieces, splatter.
	static GameObject Effect (string name, float lifeTime, string tag = null)
	{
		GameObject go = Obj (name, holder, 0, 0, tag);
		Art (go);
		Add<Animator> (go);
		Add<SelfDestruction> (go, s => s.lifeTime = lifeTime);
		return go;
	}

	static GameObject Corpse (string name, string tag, GameObject decal, GameObject splatter)
	{
		// On the "Corpses" layer, a corpse collides only with the level walls. All four corpse
		// prefabs share the one decal and splatter passed in.
		GameObject go = Obj (name, holder, 0, 0, tag, "Corpses");
		Art (go);
		Body (go, 6f);
		Circle (go, 0.05f);
		Add<OnDeathBehaviour> (go, o => {
			o.knockBackOnDeath = 1.5f;
			o.splatterDecalPrefab = decal.transform;
			o.splatterAniPrefab = splatter.transform;
			o.audioScrDeath = Sound (go, 0.5f);
		});
		return go;
	}

	static void LevelPrefabs ()
	{
		GameObject impact = Effect ("ShotImpact", 0.2f);
		Add<ShotsExplosion> (impact);
		GameObject splatter = Effect ("SplatterAni", 0.5f);
		Add<SplatterAniDestroy> (splatter);
		GameObject decal = Obj ("SplatterDecal", holder);
		Art (decal);
		Add<SpriteRandomize> (decal, s => s.spriteList = new[] { new Sprite (), new Sprite (), new Sprite () });
		// The corpses come first because Character needs deadPlayer, and Enemy later needs
		// deadEnemy, head and bodyPart.
		deadPlayer = Corpse ("Player_dead", "PlayerDead", decal, splatter);
		deadEnemy = Corpse ("Enemy_dead", "Untagged", decal, splatter);
		head = Corpse ("Enemy_head", "BodyPartsFromExecution", decal, splatter);
		bodyPart = Corpse ("Enemy_body", "BodyPartsFromExecution", decal, splatter);

		shot = Obj ("Shot", holder, 0, 0, "Projectile");
		Art (shot);
		// No drag, so a shot keeps its speed. Each shot deals 10 damage and names the impact
		// effect for ShotCollisions.
		Body (shot, 0f);
		Circle (shot, 0.015f);
		Add<ShotsMovement> (shot);
		Add<ShotAttributes> (shot, a => a.damageValue = 10);
		Add<ShotCollisions> (shot, s => s.shotExplosion = impact.transform);
		Add<TrailRenderer> (shot);
		Add<TrailController> (shot);
		Add<SelfDestruction> (shot, s => s.lifeTime = 2f);

		// Each explosion piece is kinematic, tagged "ProjectileGrenade" and deals 10 damage. The
		// Explosion below lists it as its only piece prefab.
		GameObject piece = Effect ("ExplosionPiece", 0.3f, "ProjectileGrenade");
		Body (piece, 0f, true);
		Circle (piece, 0.08f);
		Add<ShotAttributes> (piece, a => a.damageValue = 10);
		Add<ShotsExplosion> (piece);
		GameObject explosion = Obj ("Explosion", holder);
		Add<Explosion> (explosion, e => {
			e.exploPrefabs = new[] { piece.transform };
			e.timeBetweenExplosions = 0.5f;
			e.camShakeAmount = 0.01f;
			e.audioScrExplosion = Sound (explosion, 0.5f);
		});
		grenade = Obj ("Grenade", holder, 0, 0, "Grenade");
		Art (grenade);
		Add<Animator> (grenade);
		Body (grenade, 2f);
		Circle (grenade, 0.025f);
		Add<GrenadeMovement> (grenade);
		// The grenade refers to the explosion, which refers to the piece, so the three must be
		// built in that order.
		Add<Grenade> (grenade, g => {
			g.exploPrefab = explosion.transform;
			g.timeTillExplosion = 3f;
			g.explosionRadius = 0.25f;
			g.explosionDuration = 2f;
		});

		// Tag and layer are both "Shield". By the matrix, only ShotsPlayer and Default among the
		// layers meet it.
		shield = Obj ("Shield", holder, 0, 0, "Shield", "Shield");
		Art (shield);
		Body (shield, 0f, true);
		Circle (shield, 0.14f);
		Add<Shield> (shield, s => { s.maxHealth = 30; s.audioScrCollision = Sound (shield, 0.2f); });

		fx = Effect ("BossExplosion", 0.4f);
		Add<ShotsExplosion> (fx);

		// The player is built after deadPlayer exists. The enemies built later take this prefab as
		// their playerPrefab.
		player = Character ("Player", "Player", 1.5f, 50, deadPlayer);
		Add<PlayerInput> (player);
		Add<KnockBack> (player, k => { k.force = 1.5f; k.time = 0.3f; });
		Add<FlipSprite_Player> (player);
	}

	// The body that the player prefab and the enemies share.
	static GameObject Character (string name, string tagAndLayer, float speed, int health, GameObject dead)
	{
		// tagAndLayer sets both tag and layer, so a body is fully "Player" or fully "Enemy".
		GameObject go = Obj (name, holder, 0, 0, tagAndLayer, tagAndLayer);
		Body (go, 3f);
		Circle (go, 0.06f);
		GameObject graphics = Obj ("Graphics", go);
		Art (graphics);
		Add<Animator> (graphics);
		GameObject camPoint = Obj ("CamPoint", go);
		// CamPoint's player field points at the body it belongs to, so on an enemy it is that
		// enemy.
		Add<CamPoint> (camPoint, c => c.player = go.transform);
		Add<Movement> (go, m => m.speed = speed);
		Add<HealthScript> (go, h => { h.maxHealth = health; h.deadEnemyPrefab = dead.transform; });
		Add<Enemy_Collisions> (go, e => e.knockBackValue = 30f);
		return go;
	}

	// The three enemy kinds: one body, its weapon and its overhead canvas.
	static GameObject Enemy (string name, Shots.EnemyType type, float shootingRate, float shotSpeed, GameObject[] wayPoints)
	{
		// Every enemy starts from the shared body with speed 0.8 and 30 health and drops the enemy
		// corpse. It then gets the player prefab and the head and body corpses.
		GameObject go = Character (name, "Enemy", 0.8f, 30, deadEnemy);
		HealthScript health = go.GetComponent<HealthScript> ();
		health.playerPrefab = player.transform;
		health.enemyHeadPrefab = head.transform;
		health.enemyBodyPrefab = bodyPart.transform;

		GameObject weapon = Obj ("Weapon", go);
		Art (Obj ("Graphics", weapon));
		GameObject muzzle = Obj ("Muzzle", weapon, 0.12f, 0);
		// The muzzle and the flash sit 0.12 units ahead of the weapon. The flash sprite starts
		// disabled.
		Art (Obj ("MuzzleFlash", weapon, 0.12f, 0)).enabled = false;
		Add<Enemy_Standard_Weapon> (weapon, w => w.aimingDistance = 0.5f);
		Art (Obj ("MaskIndicator", go, 0, 0.1f, "MaskIndicator"));
		GameObject canvas = Obj ("Canvas", go);
		Add<Canvas> (canvas);
		Picture ("Indicator", canvas);
		Picture ("HealthBarBG", canvas, 0, 0.1f);
		Add<HealthBar> (Picture ("HealthBar", canvas, 0, 0.1f).gameObject);
		// The background and health bar sit 0.1 above the body and the duration bar 0.1 below it,
		// with a duration of 10.
		Add<DurationBar> (Picture ("DurationBar", canvas, 0, -0.1f).gameObject, d => d.duration = 10f);

		Add<StateSwitch> (go, s => { s.playerPrefab = player.transform; s.collisionRate = 2f; });
		Add<AI> (go);
		Add<PolyNavAgent> (go, a => { a.maxSpeed = 0.3f; a.stoppingDistance = 0.05f; });
		Add<MoveBetween> (go, m => m.wayPoints = wayPoints);
		Add<Shots> (go, s => {
			s.enemyType = type;
			s.shootingRate = shootingRate;
			s.shotSpeed = shotSpeed;
			s.shotPrefab = shot.transform;
			s.grenadePrefab = grenade.transform;
			s.shotPosition = muzzle.transform;
		});
		// Both player scripts start disabled, so an enemy body reads no keyboard or mouse until
		// they are enabled. Their factors are set in advance.
		Add<PlayerInput> (go, p => { p.speedFactor = 1.5f; p.enabled = false; });
		Add<PlayerInputShooting> (go, p => { p.shotSpeedfactor = 1.5f; p.shotRateFactor = 0.5f; p.enabled = false; });
		Add<FlipSprite_Enemy_Standard> (go);
		return go;
	}

	// ---- levels ----------------------------------------------------------------------------------

	static GameObject Wall (GameObject map, float x, float y, float w, float h)
	{
		// Walls are children of the PolyNav object, with tag and layer "Level" and a solid box of
		// w by h centred on (x, y).
		GameObject go = Obj ("Wall", map, x, y, "Level", "Level");
		Art (go);
		Box (go, w, h);
		return go;
	}

	// The standard layout: an arena of about 5 x 3.2 units, a wall left of the start, six waypoints;
	// Level01-06 hold one enemy of each kind, Level07 two grenade launchers and the boss.
	static void Level (string name, string next, bool boss)
	{
		// Common comes first because it makes the holder that LevelPrefabs fills. LevelPrefabs
		// must run before Enemy, whose prefabs refer to the player, shot and grenade.
		Common ();
		LevelPrefabs ();
		GameObject map = Obj ("PolyNav");
		Add<PolyNav2D> (map, m => m.inflateRadius = 0.1f);
		// The outer walls overlap at the corners. The top one spans x from -2.5 to 2.5 at y 1.6,
		// and the sides run y from -1.65 to 1.65 at x ±2.5. The inner wall is 1 unit tall at x
		// -0.6.
		Wall (map, 0, 1.6f, 5f, 0.1f);
		Wall (map, 0, -1.6f, 5f, 0.1f);
		Wall (map, -2.5f, 0, 0.1f, 3.3f);
		Wall (map, 2.5f, 0, 0.1f, 3.3f);
		Wall (map, -0.6f, 0, 0.1f, 1f);
		Vector2[] points = { new Vector2 (-1.8f, 1f), new Vector2 (-1.8f, -1f), new Vector2 (0, 1.2f),
		                     new Vector2 (0, -1.2f), new Vector2 (1.8f, 1f), new Vector2 (1.8f, -1f) };
		// The six waypoints sit at the scene root, tagged "WayPoints", and one array goes to all
		// three enemy prefabs.
		GameObject[] wayPoints = Array.ConvertAll (points, p => Obj ("WayPoint", null, p.x, p.y, "WayPoints"));
		// The three prefabs differ in kind and in shooting rate (0.8, 1.5 and 2) and share a shot
		// speed of 2. They stay under the holder; only the copies below enter play.
		GameObject pistol = Enemy ("Enemy_pistol", Shots.EnemyType.Pistol, 0.8f, 2f, wayPoints);
		GameObject mg = Enemy ("Enemy_mg", Shots.EnemyType.Mg, 1.5f, 2f, wayPoints);
		GameObject launcher = Enemy ("Enemy_grenadeLauncher", Shots.EnemyType.GranateLauncher, 2f, 2f, wayPoints);

		// The boss is built before any copy and takes the three enemy prefabs for its spawner.
		if (boss) Endboss (pistol, mg, launcher);
		Copy (player, 0, 0);
		if (boss) {
			Copy (launcher, -0.35f, 0);
			Copy (launcher, 0, -0.9f);
		} else {
			Copy (pistol, 1.1f, 0);
			// Only this copy gets a ShieldGenerator, so the mg prefab, which the boss spawns from,
			// has none. FindChild looks among direct children by name, and "Canvas" is a direct
			// child of every enemy.
			GameObject shielded = Copy (mg, -1.3f, 0);
			Transform bars = shielded.transform.FindChild ("Canvas");
			Add<ShieldGenerator> (shielded, s => {
				s.shieldPrefab = shield.transform;
				s.healthBar = bars.FindChild ("HealthBar").GetComponent<Image> ();
				s.healthBarBG = bars.FindChild ("HealthBarBG").GetComponent<Image> ();
			});
			Copy (launcher, 0.4f, -1.3f);
		}
		Hud (name, next);
	}

	static void Hud (string level, string next)
	{
		GameObject hud = Obj ("HUD");
		Add<Canvas> (hud);
		Add<CameraFinder> (hud, c => c.UIObject = hud);
		Add<OffScreenInidcator> (hud, o => { o.padding = 0.2f; o.rotationOffset = 180f; });
		GameObject uiStatic = Obj ("UI_Static", hud);
		Add<Animator> (uiStatic);
		Text timer = Label ("TimerText", uiStatic, "00:00");
		Text enemies = Label ("EnemiesText", uiStatic, "00");
		Add<UI_Static> (uiStatic, u => { u.timerText = timer; u.enemiesText = enemies; });

		GameObject uiDynamic = Obj ("UI_Dynamic", hud);
		// The lambdas look up UI_Dynamic.instance and SceneManager_Level.instance at click time,
		// not during the build. The level and next names are fixed now.
		UnityAction click = () => UI_Dynamic.instance.PlayOnButtonClick ();
		UnityAction restart = () => SceneManager_Level.instance.LoadLevel (level);
		UI_Dynamic ui = Add<UI_Dynamic> (uiDynamic, u => {
			u.audioScrClick = Sound (uiDynamic, 0.1f);
			u.excecuteImage = Picture ("ExecuteImage", uiDynamic);
			// Both restart buttons reload the same level after the click sound. Shell.Status
			// counts either one as "restart".
			u.restartButton = Btn ("RestartButton", uiDynamic, "Restart", click, restart);
			u.restartOnSuccess = Btn ("RestartOnSuccessButton", uiDynamic, "Restart", click, restart);
			u.nextLevelButton = Btn ("NextLevelButton", uiDynamic, "Next level", click, () => SceneManager_Level.instance.LoadLevel (next));
			u.levelText = Label ("LevelText", uiDynamic, level);
		});
		// The prompts wait hidden until the game shows them.
		foreach (Component prompt in new Component[] { ui.excecuteImage, ui.restartButton, ui.restartOnSuccess, ui.nextLevelButton })
			prompt.gameObject.SetActive (false);
	}

	// The boss: a trigger hit box that grenades open for damage, a solid core they explode on, four
	// beams in a cross, the enemy spawner and its health bar.
	static void Endboss (GameObject pistol, GameObject mg, GameObject launcher)
	{
		// The boss stands at (1.5, 0) at the scene root, outside the holder, so it is live as soon
		// as the scene is built.
		GameObject boss = Obj ("Endboss", null, 1.5f, 0);
		Art (boss);
		// The hit box is a trigger of radius 0.35 on the Enemy layer. The core inside it is a
		// solid circle of radius 0.2 with tag and layer "Shield".
		GameObject hitBox = Obj ("HitBox", boss, 0, 0, null, "Enemy");
		Art (hitBox);
		Circle (hitBox, 0.35f, true);
		Circle (Obj ("Core", boss, 0, 0, "Shield", "Shield"), 0.2f);
		GameObject camPoint = Obj ("BossCamPoint", boss);
		GameObject canvas = Obj ("Canvas", boss, 0, 0.5f);
		Add<Canvas> (canvas);
		HealthBarBoss bar = Add<HealthBarBoss> (Picture ("HealthBarBoss", canvas).gameObject);
		HealthScriptBoss health = Add<HealthScriptBoss> (boss, h => {
			h.maxHealth = 400;
			h.camPoint = camPoint;
			h.exploPrefabs = new[] { fx.transform };
			h.explosionRadius = 0.6f;
			h.audioScrExplosions = new[] { Sound (boss, 0.5f), Sound (boss, 0.7f) };
		});
		Add<Boss_Collisions> (hitBox, c => { c.bossHealthScript = health; c.bossHealthBarScript = bar; });

		BossBeamController beams = Add<BossBeamController> (boss, b => {
			b.healthScript = health;
			b.audioScrBeam = Sound (boss, 5f);
			b.audioScrPulse = Sound (boss, 2f);
		});
		Vector2[] directions = { Vector2.right, Vector2.up, -Vector2.right, -Vector2.up };
		for (int i = 0; i < 4; i++) {
			Vector2 d = directions [i];
			// A beam is long along its own direction and thin across it. Pointing right, (1, 0),
			// it gets w = 0.8 and h = 0.06, centred at (0.55, 0), so it spans x from 0.15 to 0.95.
			// Pointing up, it is 0.06 by 0.8 at (0, 0.55).
			float w = d.x != 0 ? 0.8f : 0.06f, h = d.y != 0 ? 0.8f : 0.06f;
			GameObject pulse = Obj ("BeamPulse_" + (i + 1), boss, d.x * 0.55f, d.y * 0.55f);
			Art (pulse);
			pulse.SetActive (false);
			// Beams are triggers on "ShotsEnemy", tagged "Projectile", with damage 10. The beams
			// and pulses start inactive; the indicators start active.
			GameObject beam = Obj ("Beam_" + (i + 1), boss, d.x * 0.55f, d.y * 0.55f, "Projectile", "ShotsEnemy");
			Art (beam);
			Box (beam, w, h, true);
			Add<ShotAttributes> (beam, a => a.damageValue = 10);
			beam.SetActive (false);
			GameObject indicator = Obj ("BeamIndicator_" + (i + 1), boss, d.x * 0.3f, d.y * 0.3f);
			Art (indicator);
			// Set needs each field name to match a public field exactly, and the names count from
			// 1: i = 0 fills beamPulse_1, beam_1 and beamIndicator_1. The indicator is passed as a
			// GameObject and the other two as Transforms.
			Set (beams, "beamPulse_" + (i + 1), pulse.transform);
			Set (beams, "beam_" + (i + 1), beam.transform);
			Set (beams, "beamIndicator_" + (i + 1), indicator);
		}

		// There are three spawn points at the scene root: two at x 2.1 on either side of the
		// centre line, and one at (0.9, 1.2).
		Transform[] spawnPoints = {
			Obj ("SpawnPoint", null, 2.1f, 1.1f).transform, Obj ("SpawnPoint", null, 2.1f, -1.1f).transform,
			Obj ("SpawnPoint", null, 0.9f, 1.2f).transform
		};
		// Stage 1 holds from full health down to stage 2's 75 %.
		Add<SpawnManager> (boss, s => {
			s.enemy_pistol = pistol;
			s.enemy_mg = mg;
			s.enemy_grenadeLauncher = launcher;
			s.spawnPoints = spawnPoints;
			// The first argument drops by 25 per stage: 0, 75, 50, 25. The other three are passed
			// as given.
			s.stage1 = new StageRequ (0, 1, 0, 2);
			s.stage2 = new StageRequ (75, 1, 1, 2);
			s.stage3 = new StageRequ (50, 2, 1, 2);
			s.stage4 = new StageRequ (25, 2, 2, 2);
		});
	}

	// ---- title and credits -----------------------------------------------------------------------

	static void Titel ()
	{
		// Only Common runs, not LevelPrefabs, so the title scene holds no player, enemy or shot
		// prefabs.
		Common ();
		GameObject menu = Obj ("Menu");
		Add<Canvas> (menu);

		GameObject select = Obj ("LevelSelect", menu);
		LevelLockSystem locks = Add<LevelLockSystem> (select, l => l.audioScrClick = Sound (select, 0.1f));
		for (int i = 1; i <= 7; i++) {
			string level = LevelName (i);
			// Fields are found by name pattern: i = 3 sets bLevel03, iLevel03Locked and
			// tLevel03Time, 21 fields over seven levels. Each button loads its own level, since
			// level is declared inside the loop. The shell's click command takes these object
			// names, such as "Level03".
			Set (locks, "b" + level, Btn (level, select, "Level " + i, locks.PlayOnButtonClick,
			                              () => SceneManager_Level.instance.LoadLevel (level)));
			Set (locks, "i" + level + "Locked", Picture (level + "Locked", select));
			Set (locks, "t" + level + "Time", Label (level + "Time", select, "--:--"));
		}
		Btn ("DeleteSaveButton", select, "Delete save state", locks.PlayOnButtonClick, locks.OnClickDeleteSaveState);
		// The Start button loads Level01 directly, not through the level select buttons.
		Btn ("StartButton", menu, "Start", locks.PlayOnButtonClick, () => SceneManager_Level.instance.LoadLevel ("Level01"));

		GameObject optionsGo = Obj ("Options", menu);
		// The same mixer goes to both Options and VolLevelOnGameStart.
		AudioMixer mixer = new AudioMixer ();
		// Both volume sliders run from -80 to 0 and start at 0, matching the option defaults set
		// below.
		Slider music = Slide ("MusicSlider", optionsGo, -80f, 0f, 0f);
		Slider effects = Slide ("EffectsSlider", optionsGo, -80f, 0f, 0f);
		Toggle imageEffects = Add<Toggle> (Obj ("ImageEffectsToggle", optionsGo));
		Toggle fullScreen = Add<Toggle> (Obj ("FullScreenToggle", optionsGo));
		// The button shows only a starting label. SetResolution is added after the WindowSizeMenu
		// exists, so the click sound still runs first.
		Button resolution = Btn ("ResolutionButton", optionsGo, "1920 x 1080", locks.PlayOnButtonClick);
		WindowSizeMenu window = Add<WindowSizeMenu> (optionsGo, w => { w.resButton = resolution; w.fullScreenToggle = fullScreen; });
		Options options = Add<Options> (optionsGo, o => {
			o.masterMixer = mixer;
			o.musicSlider = music;
			o.effectsSlider = effects;
			o.imageEffectsToggle = imageEffects;
			o.defaultMusicVol = 0f;
			o.defaultEffectsVol = 0f;
		});
		// The sliders pass their new float value on. The toggles' bool is dropped, because
		// SetImageEffects and SetScreenMode take no argument.
		music.onValueChanged.AddListener (options.SetMusicVolume);
		effects.onValueChanged.AddListener (options.SetEffectsVolume);
		imageEffects.onValueChanged.AddListener (on => options.SetImageEffects ());
		fullScreen.onValueChanged.AddListener (on => window.SetScreenMode ());
		resolution.onClick.AddListener (window.SetResolution);
		Btn ("DefaultsButton", optionsGo, "Defaults", locks.PlayOnButtonClick, options.SetDefaultValues);

		Add<VolLevelOnGameStart> (Obj ("VolLevelOnGameStart"), v => v.masterMixer = mixer);
		GameObject cursor = Obj ("TitelCursor");
		Art (cursor);
		Add<TitelCursor> (cursor);
	}

	static void Credits ()
	{
		// The credits scene has a single wall at the origin and, left of it at (-0.8, 0), an agent
		// driven by ClickToMove.
		Common ();
		GameObject canvas = Obj ("CreditsCanvas");
		Add<Canvas> (canvas);
		Label ("CreditsText", canvas, "Thanks for playing!");
		GameObject map = Obj ("PolyNav");
		Add<PolyNav2D> (map, m => m.inflateRadius = 0.1f);
		Wall (map, 0, 0, 0.1f, 1f);
		GameObject agent = Obj ("Agent", null, -0.8f, 0);
		Art (agent);
		Add<PolyNavAgent> (agent, a => { a.maxSpeed = 1f; a.stoppingDistance = 0.05f; });
		Add<ClickToMove> (agent);
	}
}
