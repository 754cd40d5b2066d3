/*
 * Keeps the child named Graphics facing the way the Rigidbody2D moves along x. Each frame Update
 * reads the x velocity and flips only when its sign disagrees with facingRight, so a velocity of
 * zero keeps the last facing.
 */
using UnityEngine;

public class FlipSprite_Player : MonoBehaviour
{
    private float isMoving;

    private bool facingRight = true;

    private Transform graphics;


    void Awake()
    {
        graphics = transform.FindChild("Graphics");

        if (graphics == null)
        {
            Debug.LogError("No child with the name graphics found");
        }
    }

    void Update()
    {
        float Horizontal = GetComponent<Rigidbody2D>().velocity.x;

        if (Horizontal < 0 && facingRight == true)
        {
            FlipSprite();
        }

        else if (Horizontal > 0 && facingRight == false)
        {
            FlipSprite();
        }

    }

    void FlipSprite()
    {
        facingRight = !facingRight;

        Vector3 theScale = graphics.localScale;
        theScale.x *= -1;

        graphics.localScale = theScale;
    }
}
