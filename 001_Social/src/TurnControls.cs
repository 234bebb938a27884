/*
 * Control scheme that turns the player toward the side being pressed and pushes it along its own
 * up axis. OnStart lowers gravity and sets a base force. ReadControls stores the press side in
 * move, and MovePlayer turns it into torque and thrust.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TurnControls : ControlScheme
{
    private PlayerLogic playerLogic;
    private float baseForce;
    int move;

    public override void OnStart()
    {
        this.playerLogic = GetComponent<PlayerLogic>();
        this.playerLogic.RigidBody.gravityScale = 0.75f;

        float mass = 0f;
        foreach (var rb in GetComponentsInChildren<Rigidbody2D>())
        {
            mass += rb.mass;
        }
        // The base force matches the total weight of all child bodies, so 2 kg under a gravity
        // magnitude of 9.81 gives about 19.6.
        this.baseForce = mass * Physics2D.gravity.magnitude;
    }

    public override bool ReadControls()
    {
        var point = new Vector2();
        if (Input.GetMouseButton(0)) point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        else if (Input.touchCount > 0) point = Camera.main.ScreenToWorldPoint(Input.touches[0].position);
        else
        {
            this.move = 0;
            return false;
        }


        // A press left of the player gives move 1 and positive torque, and a press right of it
        // gives move 2. A press at exactly the player's x keeps the previous move.
        if (point.x < transform.position.x)
        {
            move = 1;
        }
        else if (point.x > transform.position.x)
        {
            move = 2;
        }

        return true;
    }

    public override void MovePlayer()
    {
        if (this.playerLogic == null) return;
        // Thrust is twice the base force while turning and half of it when there is no input.
        var baseForce = this.baseForce;
        if (move == 1)
        {
            playerLogic.RigidBody.AddTorque(1000f);
            baseForce *= 2f;
        }
        else if (move == 2)
        {
            playerLogic.RigidBody.AddTorque(-1000f);
            baseForce *= 2f;
        }
        else
        {
            baseForce *= 0.5f;
        }

        Debug.DrawRay(transform.position, transform.up);

        var force = transform.up * baseForce;
        playerLogic.RigidBody.AddForce(force);
    }
}
