/*
 * While a 2D collider stays in this trigger, pushes its Rigidbody2D with windForce rotated by this
 * zone's rotation and scaled inversely with distance. Player colliders also push the PlayerLogic
 * body found in their parents.
 */
using UnityEngine;

public class ObjectWindZone : MonoBehaviour
{
    public Vector2 windForce;
    public bool useRotation;

    private void OnTriggerStay2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            // Apply wind move force
            var playerLogic = other.GetComponentInParent<PlayerLogic>();

            if (playerLogic != null)
            {
                AddWindForce(playerLogic.RigidBody);
            }
        }

        var rigidBody = other.GetComponent<Rigidbody2D>();

        if (rigidBody != null)
        {
            AddWindForce(rigidBody);
        }
    }

    private void AddWindForce(Rigidbody2D rigidBody)
    {
        // Example: at distance 5 the factor is 3, so nearer bodies are pushed harder.
        var factor = 15f / Vector2.Distance(transform.position, rigidBody.position);

        Vector3 realWindForce = transform.rotation * windForce * factor * Time.fixedDeltaTime;
        
        rigidBody.AddForce(realWindForce);
    }
}
