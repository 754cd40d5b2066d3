/*
 * Drives an object's death after a hit. StartDeathSequence picks slow motion and camera shake by
 * case, pushes the Rigidbody2D with an impulse and torque, flips the sprite and starts a coroutine
 * that polls until the body stops. Start plays the death sound and spawns splatter effects.
 * Objects tagged BodyPartsFromExecution get their floor decal at once, and every other object gets
 * it once it comes to rest. A player death that was not an execution reports the player as dead to
 * GameManager at that point.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class OnDeathBehaviour : MonoBehaviour
{
    /// <summary>
    /// Multiplied by the direction vector, so the impulse scales with the length of the direction
    /// as passed in.
    /// </summary>
    public float knockBackOnDeath = 80f;

    public Transform splatterDecalPrefab;
    public Transform splatterAniPrefab;

    /// <summary>
    /// Assumes the object starts facing right. FlipSprite toggles this flag together with the sign
    /// of the x scale.
    /// </summary>
    private bool facingRight = true;
    private Vector2 collisionDirection;
    private Rigidbody2D thisRigidbody;
    public AudioSource audioScrDeath;
    private Camera2DFollow camScript;
    private CameraShake camShakeScript;
    private Enemy_Collisions playerCollScript;
    private SlowMotion slowMoScript;
    private bool isPlayer;
    private bool wasExcecution;



    void Awake()
    {
        camScript = GameObject.Find("Camera").GetComponentInChildren<Camera2DFollow>();

        if (camScript == null)
        {
            Debug.LogError("No CameraParent found");
        }

        camShakeScript = Camera.main.GetComponent<CameraShake>();

        slowMoScript = Camera.main.GetComponent<SlowMotion>();

        thisRigidbody = GetComponent<Rigidbody2D>();
    }

    void Start()
    {
        if (audioScrDeath != null)
        {
            audioScrDeath.Play();
        }


        if (splatterAniPrefab != null)
        {
            Instantiate(splatterAniPrefab, transform.position, Quaternion.identity);
        }

        if (splatterDecalPrefab != null && gameObject.tag == "BodyPartsFromExecution")
        {
            Instantiate(splatterDecalPrefab, new Vector3(transform.position.x, transform.position.y - 0.04f, transform.position.z), Quaternion.identity);
        }

    }

    /// <summary>
    /// Slow motion values are 0.04/0.5 for an executed player, 0.1/1 for any other player death and
    /// 0.06/0.35 for any non-player. The shake is 0.07/0.08 for the player and 0.05/0.05 otherwise.
    /// </summary>
    public void StartDeathSequence(Vector2 direction, float torque, bool _isPlayer, bool _wasExcecution)
    {
        isPlayer = _isPlayer;
        wasExcecution = _wasExcecution;

        float shakeTimeOnHit;
        float shakeForceOnHit;

        if (isPlayer)
        {
            if (wasExcecution)
            {
                shakeTimeOnHit = 0.07f;
                shakeForceOnHit = 0.08f;
                slowMoScript.DoSlowMotion(0.04f, 0.5f);
            }
            else
            {
                shakeTimeOnHit = 0.07f;
                shakeForceOnHit = 0.08f;
                slowMoScript.DoSlowMotion(0.1f, 1f);
            }

        }
        else
        {
            shakeTimeOnHit = 0.05f;
            shakeForceOnHit = 0.05f;
            slowMoScript.DoSlowMotion(0.06f, 0.35f);
        }

        camShakeScript.Shake(shakeTimeOnHit, shakeForceOnHit);

        thisRigidbody.AddForce(direction * knockBackOnDeath, ForceMode2D.Impulse);
        thisRigidbody.AddTorque(torque);

        // Flips so the sprite faces against the push. A hit towards negative x while facing left
        // turns it to face right, and the reverse holds for positive x.
        if (direction.x < 0 && facingRight == false)
        {
            FlipSprite();
        }
        else if (direction.x > 0 && facingRight == true)
        {
            FlipSprite();
        }

        StartCoroutine(EndDeathSequence());

    }

    private IEnumerator EndDeathSequence()
    {
        // Each pass waits 0.4 s and then needs a velocity of exactly zero. Otherwise a new run of
        // this coroutine waits another 0.4 s, so the checks repeat until the body is fully at
        // rest.
        yield return new WaitForSeconds(0.4f);

        if (thisRigidbody.velocity == Vector2.zero)
        {
            if (splatterDecalPrefab != null && gameObject.tag != "BodyPartsFromExecution")
            {
                Instantiate(splatterDecalPrefab, new Vector3(transform.position.x, transform.position.y - 0.05f, transform.position.z), Quaternion.identity);
            }

            if (isPlayer && wasExcecution == false)
            {
                GameManager.instance.SetPlayerIsAlive(false);
            }

            yield break;

        }

        else
        {
            StartCoroutine(EndDeathSequence());
        }
    }

    private void FlipSprite()
    {
        facingRight = !facingRight;

        Vector3 theScale = transform.localScale;
        theScale.x *= -1;

        transform.localScale = theScale;
    }
}
