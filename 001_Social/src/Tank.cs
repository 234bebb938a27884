/*
 * Each frame, passes the mean angular velocity of the wheel bodies attached through WheelJoint2D
 * to the Animator.
 */
using UnityEngine;

public class Tank : MonoBehaviour
{
    private Animator animator;
    private Rigidbody2D rb;
    private WheelJoint2D[] wheelJoints;

    // Use this for initialization
    void Start()
    {
        this.animator = this.GetComponent<Animator>();
        this.rb = this.GetComponent<Rigidbody2D>();
        this.wheelJoints = this.GetComponents<WheelJoint2D>();
    }

    // Update is called once per frame
    void Update()
    {
        var sum = 0f;
        foreach(var wheel in wheelJoints)
        {
            var wheelRb = wheel.connectedBody.GetComponent<Rigidbody2D>();
            sum += wheelRb.angularVelocity;
        }
        // Averages over the joint count, so two wheels spinning at 100 and 300 give 200.
        sum /= wheelJoints.Length;
        this.animator.SetFloat("tankWheelAngularVelocity", sum);
    }
}
