using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A person to rescue, tagged People, with its own Rigidbody2D. Touching the bottom rung of the
/// ladder hooks it on; reaching the goal saves it. Smoke burns it, and the sea washes a burn off.
/// An explosion or a sawblade hurts it, and the pilot says sorry.
/// </summary>
public class Human : MonoBehaviour
{
    private HingeJoint2D grabJoint;
    private bool inSea;
    private bool burned;

    void OnCollisionEnter2D(Collision2D collision)
    {
        // Only the bottom piece of the ladder is tagged Ladder.
        if (grabJoint == null && collision.gameObject.tag == "Ladder" && gameObject.tag == Constants.TAG_PEOPLE)
        {
            grabJoint = gameObject.AddComponent<HingeJoint2D>();
            grabJoint.connectedBody = collision.gameObject.GetComponent<Rigidbody2D>();

            MissionManager.Event(new MissionEvent(MissionEventType.PERSON_GRAB,
                new Dictionary<string, object> { { "submerged", inSea } }));
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == Constants.TAG_SEA)
        {
            inSea = true;
            if (burned)
            {
                burned = false;
                MissionManager.Event(new MissionEvent(MissionEventType.PERSON_CLEANSED));
            }
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == Constants.TAG_SEA)
        {
            inSea = false;
        }
    }

    /// <summary>
    /// The person lets go of the ladder and stays at the goal. The tag is dropped at once, so the
    /// level no longer counts the person and the goal cannot save it twice.
    /// </summary>
    public void OnSave(GameObject goal)
    {
        if (grabJoint != null)
        {
            Destroy(grabJoint);
            grabJoint = null;
        }

        gameObject.tag = "Untagged";
        transform.SetParent(goal.transform);
    }

    /// <summary>
    /// Sent by smoke. A person already burned is not burned again until the sea washes it off.
    /// </summary>
    public void ApplyBurnedEffect()
    {
        if (!burned)
        {
            burned = true;
            MissionManager.Event(new MissionEvent(MissionEventType.PERSON_BURN));
        }
    }

    public void ApplyExplosionEffect()
    {
        Hurt();
    }

    public void ApplySawbladeEffect()
    {
        Hurt();
    }

    private void Hurt()
    {
        MissionManager.Event(new MissionEvent(MissionEventType.PERSON_DAMAGE));

        Talker talker = FindObjectOfType<Talker>();
        if (talker != null)
        {
            talker.SaySorry();
        }
    }
}
