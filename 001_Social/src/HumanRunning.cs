/*
 * Drives a 2D rigidbody sideways at a fixed speed, turning back and mirroring the object when a
 * line cast toward the WallCheck child hits the wall layer; Start caches both before FixedUpdate
 * uses them.
 */
using DG.Tweening;
using CydeVik.Logging;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HumanRunning : MonoBehaviour
{
    public float constantSpeed;
    private Rigidbody2D rb;
    private Vector2 direction = Vector2.right;
    private Transform wallCheck;

    private void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        wallCheck = transform.Find("WallCheck");
    }

    private void FixedUpdate()
    {
        rb.AddForce(direction * constantSpeed);
        // Rescales velocity to exactly constantSpeed along its current heading; a zero velocity
        // stays zero.
        rb.velocity = constantSpeed * rb.velocity.normalized;
        if (Physics2D.Linecast(transform.position, wallCheck.position, 1 << LayerMask.NameToLayer(Constants.WALL)))
            Flip();

        Log.Debug("Direction : {}", direction.ToString());
        Log.Debug("Velocity : {}", rb.velocity.ToString());
    }

    private void Flip()
    {
        var scale = transform.localScale;
        // Mirroring the scale also moves the WallCheck child to the other side, so the next cast
        // looks ahead in the new direction.
        scale.x *= -1;
        transform.localScale = scale;
        direction *= -1;
    }
}
