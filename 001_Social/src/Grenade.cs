/*
 * Each frame, turns the grenade to follow its Rigidbody2D velocity.
 */
using UnityEngine;

public class Grenade : MonoBehaviour
{


    void Start()
    {

    }

    void Update()
    {
        Vector2 myTrajectory = GetComponent<Rigidbody2D>().velocity.normalized;
        float angle = Mathf.Atan2(myTrajectory.y, myTrajectory.x) * Mathf.Rad2Deg;
        // Subtracting 180 degrees points the local negative x-axis along the direction of travel.
        transform.rotation = Quaternion.AngleAxis(angle - 180, Vector3.forward);
    }
}
