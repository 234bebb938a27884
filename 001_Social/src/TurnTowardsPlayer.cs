/*
 * Once an object tagged Player is found, this object flips horizontally a single time if the
 * player lies to its right. Setting turned afterwards stops the check from running again.
 */
using UnityEngine;

public class TurnTowardsPlayer : MonoBehaviour
{
    public bool turned;
    private GameObject player;

    // Use this for initialization
    void Start()
    {
    }

    void FixedUpdate()
    {
        if (!(bool)player)
            player = GameObject.FindWithTag("Player");

        if (!turned && (bool)player)
        {
            if (player.transform.position.x > transform.position.x)
            {
                transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
            }
            turned = true;
        }
    }
}
