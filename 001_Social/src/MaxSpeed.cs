/*
 * Clamps a 2D body's speed to maxSpeed at each physics step and keeps its direction; for example,
 * velocity (6,8) with maxSpeed 5 becomes (3,4).
 */
using UnityEngine;
using CydeVik.Logging;

public class MaxSpeed : MonoBehaviour {

	private Rigidbody2D rb;
	public float maxSpeed;
	
	void Start ()
	{
		rb = GetComponent<Rigidbody2D>();
	}

	void FixedUpdate () {
	    if (rb.velocity.magnitude > maxSpeed) {
	        Log.Debug("Object going too fast!");
	        rb.velocity = rb.velocity.normalized * maxSpeed;
	    }
	}
}
