/*
 * Keeps a drone floating between two bounds around its start point. Each physics step it adds a
 * hover force and replaces that force whenever the drone crosses a bound. Non-trigger hits or an
 * explosion kill it. That stops the hover logic, and after a short delay it plays the death
 * animation, spawns an explosion and smoke, and silences the thrusters.
 */
using UnityEngine;
using System.Collections;

public class Drone : MonoBehaviour
{
	public GameObject explosionPrefab;
	public GameObject smokePrefab;
	public bool vertical = true;
	public Vector2 maxPosition;
	public Vector2 minPosition;
	public float maxSpeed;

	public Vector2 hoverForce;
	public Vector2 originalPosition;
	public int health = 2;
	/// <summary>
	/// Starts at 2 so the first UpdateHoverForce call from Start passes the one-second throttle.
	/// </summary>
	public float hoverUpdateTime = 2f;
	public DroneState state;

	public enum DroneState
	{
		IDLE,
		DEAD
	}

	private Rigidbody2D rb;
	private Animator anim;
	
	void Start ()
	{
		rb = GetComponent<Rigidbody2D>();
		anim = GetComponent<Animator>();

		originalPosition = transform.position;
		UpdateHoverForce(true);
		transform.rotation = Quaternion.Euler(0f, 0f, 0f);
	}

	void FixedUpdate ()
	{
		if (state == DroneState.DEAD)
		{
			return;
		}

		hoverUpdateTime += Time.deltaTime;

		rb.AddForce(hoverForce);

		Vector3 pos = transform.position;

		if (vertical)
		{
			if (pos.y > (originalPosition + maxPosition).y)
			{
				UpdateHoverForce(false);
			}
			else if (pos.y < (originalPosition + minPosition).y)
			{
				UpdateHoverForce(true);
			}
		}
		else
		{
			if (pos.x > (originalPosition + maxPosition).x)
			{
				UpdateHoverForce(false);
			}
			else if (pos.x < (originalPosition + minPosition).x)
			{
				UpdateHoverForce(true);
			}
		}

		if (rb.velocity.magnitude > maxSpeed)
		{
			rb.velocity = rb.velocity.normalized * maxSpeed;
		}
	}

	private void UpdateHoverForce(bool upOrRight)
	{
		// Calls less than a second after the last change are ignored, so the force cannot flip
		// every step near a bound.
		if (hoverUpdateTime < 1f)
		{
			return;
		}

		float mass = 0.0f;

		Rigidbody2D[] bodies = GetComponentsInChildren<Rigidbody2D>();
		foreach (Rigidbody2D body in bodies)
		{
			mass += body.mass;
		}

		// The summed mass of all child bodies times reversed gravity exactly cancels gravity. With
		// mass 2 and gravity (0, -9.81) this is (0, 19.62), scaled to 21.58 to rise or 17.66 to
		// sink.
		hoverForce = mass * -Physics2D.gravity;

		Vector3 pos = transform.position;

		if (vertical)
		{
			if (!upOrRight)
			{
				hoverForce *= 0.9f;
			}
			else
			{
				hoverForce *= 1.1f;
			}
		}
		else
		{
			if (!upOrRight)
			{
				hoverForce += new Vector2(-30f, 0f);
			}
			else
			{
				hoverForce += new Vector2(30f, 0f);
			}
		}

		hoverUpdateTime = 0f;
	}

	void OnCollisionEnter2D (Collision2D coll)
	{
		// Each non-trigger hit costs one health, so the default of 2 dies on the second hit.
		if (state != DroneState.DEAD && !coll.collider.isTrigger)
		{
			health--;
			if (health <= 0)
			{
				SetDead();
			}
		}
	}

	public void ApplyExplosionEffect() {
		SetDead();
		if (GetComponentInChildren<EmpCannon>()) {
			GetComponentInChildren<EmpCannon>().Disabled();
		}
	}

	private void SetDead()
	{
		// Guards against a second explosion when hits and blasts both call this.
		if (state != DroneState.DEAD)
		{
			state = DroneState.DEAD;
			StartCoroutine(Explode(0.3f));
		}
	}

	public IEnumerator Explode(float delay)
	{
		yield return new WaitForSeconds(delay);

		anim.SetTrigger("dead");

		hoverForce = new Vector2(0f, 0f);

		Instantiate(explosionPrefab, transform.position, Quaternion.identity);

		RaycastWindParticles[] thrusters = GetComponentsInChildren<RaycastWindParticles>();
		foreach (RaycastWindParticles thruster in thrusters)
		{
			thruster.emissionRate = 0f;
		}

		GameObject smoke = Instantiate(smokePrefab, transform.position, Quaternion.identity);
		smoke.transform.SetParent(transform);
	}
}
