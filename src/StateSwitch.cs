/*
 * Switches a character between enemy and player control. DoTakeOver turns this object into the
 * player: it sets the Player tag and layer, enables the input scripts, boosts shots and speed,
 * disables AI and path movement, informs GameManager and destroys the colliding object. DoLeave
 * reverses this, spawns a fresh playerPrefab at this position with a knockback, hands the camera
 * to it and starts a cooldown that refuses a new takeover. Both trigger short glitch and fisheye
 * pulses that Update eases the camera effects toward and away from.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Kino;
using UnityStandardAssets.ImageEffects;

public class StateSwitch : MonoBehaviour
{
    #region PRIVATE_VARIABLES

    private PlayerInput playerInputScript;
    private PlayerInputShooting playerShotScript;
    private Enemy_Standard_Weapon enemieWeaponScript;
    private Shots shotsScript;
    private Movement movementScript;
    private ShotAttributes shotAttributesScript;
    private AI aiScript;
    private PolyNavAgent polyNavAgentScript;
    private MoveBetween moveBetweenScript;
    private SpriteRenderer maskIndicatorRenderer;
    private AnalogGlitch analogGlitchScript;
    /// <summary>
    /// These pulse flags are set for 0.1 s by the coroutines. Update uses them to choose the target
    /// that the camera effect values ease toward.
    /// </summary>
    private bool doAnalogGlitch;
    private float newGlitchValue = 0.7f;
    private Fisheye fishEyeEffect;
    private Vector2 newFisheyeValue = Vector2.zero;
    private bool doFisheyeEffect;
    private SlowMotion slowMoScript;
    private CameraShake camShakeScript;
    private Vector3 knockbackDir;

    private Transform player;
    private Camera2DFollow camScript;
    private CamPoint camPointScript;
    private SpawnManager spawnManagerScript;
    /// <summary>
    /// Seconds left before DoTakeOver is accepted again. DoLeave raises it and Update counts it
    /// down.
    /// </summary>
    private float collisionCooldown;
    private Animator anim;
    #endregion

    public Transform playerPrefab;
    public AudioSource audioScrTakeOver;
    public AudioSource audioScrDoLeave;
    public float sloMoFactor = 0.5f;
    public float collisionRate = 2;

    void Awake()
    {
        playerInputScript = GetComponent<PlayerInput>();

        playerShotScript = GetComponent<PlayerInputShooting>();

        enemieWeaponScript = GetComponentInChildren<Enemy_Standard_Weapon>();

        shotsScript = GetComponent<Shots>();

        movementScript = GetComponent<Movement>();

        aiScript = GetComponent<AI>();

        polyNavAgentScript = GetComponent<PolyNavAgent>();

        moveBetweenScript = GetComponent<MoveBetween>();

        // If several children carry the MaskIndicator tag, the last one found is used. The
        // indicator starts hidden and is shown only while this object is the player.
        Transform[] trans = GetComponentsInChildren<Transform>();

        for (int i = 0; i < trans.Length; i++)
        {

            if (trans[i].CompareTag("MaskIndicator"))
            {
                maskIndicatorRenderer = trans[i].gameObject.GetComponent<SpriteRenderer>();
            }

        }

        maskIndicatorRenderer.enabled = false;

        analogGlitchScript = Camera.main.GetComponent<AnalogGlitch>();

        newGlitchValue = analogGlitchScript.colorDrift;

        slowMoScript = Camera.main.GetComponent<SlowMotion>();

        camShakeScript = Camera.main.GetComponent<CameraShake>();

        fishEyeEffect = Camera.main.GetComponent<Fisheye>();

        // The fisheye target starts from the camera's current strengths, but both takeover and
        // leave overwrite it before a pulse.
        newFisheyeValue = new Vector2(fishEyeEffect.strengthX, fishEyeEffect.strengthY);

        camScript = Camera.main.transform.GetComponentInParent<Camera2DFollow>();

        camPointScript = GetComponentInChildren<CamPoint>();

        anim = GetComponentInChildren<Animator>();
        
    }

    void Start()
    {
        analogGlitchScript.enabled = true;

        fishEyeEffect.enabled = true;

        // In the boss stage the spawn manager on the object named Endboss is fetched, so takeovers
        // and leaves can adjust its enemy count.
        if (GameManager.instance.GetPLayerIsInBossStage())
        {
            spawnManagerScript = GameObject.Find("Endboss").GetComponent<SpawnManager>();
        }
    }

    void Update()
    {


        // Re-evaluated every frame from the tag, so the camera point follows whichever state the
        // last takeover or leave set.
        if (gameObject.tag == "Player")
        {
            camPointScript.enabled = true;
        }

        else
        {
            camPointScript.enabled = false;
        }


        if (collisionCooldown > 0)
        {
            collisionCooldown -= Time.deltaTime;
        }

        if (doAnalogGlitch)
        {
            newGlitchValue = 4f;
        }
        else
        {
            newGlitchValue = 0f;
        }


        // Lerp with factor deltaTime*4 moves a share of the remaining gap each frame. At 60 fps
        // that share is about 6.7%, so going from 0 toward 4 the first frame reaches about 0.27.
        // After the 0.1 s pulse the value eases back to 0.
        analogGlitchScript.colorDrift = Mathf.Lerp(analogGlitchScript.colorDrift, newGlitchValue, Time.deltaTime * 4f);

        Vector2 newValue;

        if (doFisheyeEffect)
        {
            newValue = newFisheyeValue;
        }
        else
        {

            newValue = Vector2.zero;

        }

        fishEyeEffect.strengthX = Mathf.Lerp(fishEyeEffect.strengthX, newValue.x, Time.deltaTime * 4f);
        fishEyeEffect.strengthY = Mathf.Lerp(fishEyeEffect.strengthY, newValue.y, Time.deltaTime * 4f);

    }

    /// <summary>
    /// Ignored while collisionCooldown is above zero, so an object that was just left cannot be
    /// retaken immediately. With collisionRate 2 that wait is about two seconds.
    /// </summary>
    public void DoTakeOver(GameObject coll)
    {

        if (collisionCooldown <= 0)
        {

            anim.SetTrigger("Apsorption");

            if (audioScrTakeOver != null)
            {
                audioScrTakeOver. Play();
            }


            GameManager.instance.RemoveEnemyFromList(gameObject);

            camScript.ResetTarget(gameObject);

            camPointScript.ClearList();

            slowMoScript.DoSlowMotion(0.3f, 0.3f);

            StartCoroutine(DoFisheyeEffect());

            newFisheyeValue = new Vector2(3, 3);


            gameObject.layer = LayerMask.NameToLayer("Player");
            gameObject.tag = "Player";

            playerInputScript.enabled = true;

            playerShotScript.enabled = true;
            enemieWeaponScript.SetisPlayer(true);

            // The boost factors come from the player scripts' own settings, and DoLeave restores
            // the defaults.
            shotsScript.IncreaseShotSpeed(playerShotScript.shotSpeedfactor);

            shotsScript.IncreaseShootingRate(playerShotScript.shotRateFactor);

            shotsScript.ResetCooldown();

            movementScript.SpeedBoost(playerInputScript.speedFactor);

            aiScript.enabled = false;

            polyNavAgentScript.enabled = false;

            moveBetweenScript.enabled = false;

            maskIndicatorRenderer.enabled = true;

            GameManager.instance.SetPlayerIsInEnemy(true, gameObject.name);

            if (GameManager.instance.GetPLayerIsInBossStage())
            {
                spawnManagerScript.CorrectEnemyCount();
            }

            StartCoroutine(DoAnalogGlitch());

            // The colliding object is destroyed last, after this object has taken over the player
            // tag, layer and camera target.
            Destroy(coll.gameObject);
        }

    }
    /// <summary>
    /// isForced picks stronger slow motion plus a camera shake, and uses hitDirection for the
    /// knockback. A voluntary leave pushes the spawned player toward the mouse position instead.
    /// </summary>
    public void DoLeave(bool isForced, Vector3 hitDirection)
    {
        anim.SetTrigger("Ejection");

        if (audioScrDoLeave != null)
        {
            audioScrDoLeave.Play();
        }


        camPointScript.ClearList();

        if (isForced)
        {

            slowMoScript.DoSlowMotion(0.1f, 0.8f);

            camShakeScript.Shake(0.02f, 0.04f);
        }
        else
        {

            slowMoScript.DoSlowMotion(0.3f, 0.4f);
        }


        StartCoroutine(DoFisheyeEffect());

        // A negative target pulls the fisheye strengths the opposite way from the takeover's 3, 3
        // during this pulse.
        newFisheyeValue = new Vector2(-1, -1);

        GameManager.instance.AddEnemyToList(gameObject);
        if (GameManager.instance.GetPLayerIsInBossStage())
        {
            spawnManagerScript.ResetEnemyCount();
        }

        gameObject.layer = LayerMask.NameToLayer("Enemy");

        // Adds rather than sets, so leaving again before the cooldown runs out stacks another
        // collisionRate seconds.
        collisionCooldown += collisionRate;


        #region RESET_PLAYER_ATTRIBUTES
        playerInputScript.enabled = false;
        playerShotScript.enabled = false;
        enemieWeaponScript.SetisPlayer(false);

        shotsScript.SetDefaultShotSpeed();

        shotsScript.SetDefaultShootingRate();


        movementScript.SetDefaultSpeed();
        movementScript.SetMovement(Vector2.zero);
        #endregion

        aiScript.enabled = true;

        polyNavAgentScript.enabled = true;

        moveBetweenScript.enabled = true;


        maskIndicatorRenderer.enabled = false;

        GameManager.instance.SetPlayerIsInEnemy(false, string.Empty);

        StartCoroutine(DoAnalogGlitch());



        // ScreenToWorldPoint converts the pointer to world space, and only x and y are kept.
        // Normalizing then gives a unit direction, or zero if the pointer sits exactly on this
        // object.
        Vector3 mouseScreenCordinates = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        Vector2 mouseCoordinates = new Vector2(mouseScreenCordinates.x, mouseScreenCordinates.y);

        Vector2 thisPosition = new Vector2(transform.position.x, transform.position.y);


        if (!isForced)
        {
            knockbackDir = (mouseCoordinates - thisPosition).normalized;
        }

        else
        {
            knockbackDir = hitDirection;
        }

        Vector2 newplayerPrefabPos = new Vector2(transform.position.x, transform.position.y);


        // The new player starts on the Invincible layer, is pushed along knockbackDir and becomes
        // the camera target.
        player = Instantiate(playerPrefab, newplayerPrefabPos, Quaternion.identity) as Transform;

        player.gameObject.layer = LayerMask.NameToLayer("Invincible");

        player.GetComponent<KnockBack>().StartKnockback(knockbackDir);

        camScript.ResetTarget(player.gameObject);

        // The tag changes last, and Update then disables the camera point on the next frame.
        if (gameObject.tag != "Enemy")
        {
            gameObject.tag = "Enemy";
        }
    }
    IEnumerator DoAnalogGlitch()
    {
        doAnalogGlitch = true;

        yield return new WaitForSeconds(0.1f);

        doAnalogGlitch = false;
    }

    IEnumerator DoFisheyeEffect()
    {
        doFisheyeEffect = true;

        yield return new WaitForSeconds(0.1f);

        doFisheyeEffect = false;
    }

    /// <summary>
    /// Resets the shared camera effects so a destroyed switcher leaves no distortion on the main
    /// camera.
    /// </summary>
    void OnDestroy()
    {
        fishEyeEffect.strengthX = 0;
        fishEyeEffect.strengthY = 0;
        analogGlitchScript.colorDrift = 0f;
    }
}
