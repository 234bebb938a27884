/*
 * Runs a seagull that waits until the player comes within 10 units, then switches to attack and
 * flies toward random points above its start position. Forces are applied in FixedUpdate. An
 * explosion burns it once, which neutralizes it and sends a mission event. Collisions with
 * non-trigger colliders spawn feathers.
 */
using UnityEngine;


using static Seagull;

public class RockSeagull : MonoBehaviour
{
	private SeagullState state;
	
	private float mass;
	
	public float moveForce = 10.0f;
	
	private Rigidbody2D rigidBody;
	
	private GameObject player;
	
	private Vector3 startPosition;
	private Vector3 target;
	
	public GameObject featherParticlePrefab;
	
	private Animator animator;
	
	private void Start ()
	{
		rigidBody = GetComponent<Rigidbody2D> ();
		mass = rigidBody.mass;
		player = GameObject.FindGameObjectWithTag(Constants.TAG_PLAYER);		
		animator = GetComponent<Animator>();
		startPosition = transform.position;
		
		GetNewTarget();
	}
	
	private void GetNewTarget ()
	{	
		// The target lies up to 1 unit to either side and 5 to 13 whole units above the start,
		// since both arguments of the vertical call are ints.
		target = startPosition + new Vector3 (Random.Range (-1.0f, 1.0f), Random.Range (5, 14));
	}

	private void FixedUpdate ()
	{
		// The player may not exist yet, so the lookup repeats each step and the bird stays idle
		// until it is found.
		if (player == null) {
			player = GameObject.FindGameObjectWithTag(Constants.TAG_PLAYER);
		}
			
		if (player == null) {
			return;
		}
			
		if (state == SeagullState.ATTACK) {
			var dir = (Vector2) (target - transform.position);
			
			// Within half a unit of the target a fresh target is picked, so the bird keeps moving.
			if (dir.magnitude < 0.5f)
			{
				GetNewTarget ();
			}
			
			dir.Normalize ();
			
			// The force's size covers the bird's weight plus moveForce; for example, mass 1,
			// gravity 9.81 and moveForce 10 give about 19.8 along dir.
			Vector2 forceVector = dir * (mass * Physics2D.gravity.magnitude + moveForce);
			
			Debug.DrawRay (rigidBody.position, forceVector, Color.blue);
			
			rigidBody.AddForce (forceVector);
		} else if (state != SeagullState.NEUTRALIZED) {
			
			var playerDir = (Vector2) (player.transform.position - transform.position);
			
			if (playerDir.magnitude < 10) {
				animator.SetTrigger ("fly");
				state = SeagullState.ATTACK;
			}
		}
	}
	
	private void Burned() {
		if (state != SeagullState.NEUTRALIZED)
		{
			state = SeagullState.NEUTRALIZED;
			
			animator.SetTrigger ("burn");
			
			MissionManager.Event(new MissionEvent(MissionEventType.NEUTRALIZE_SEAGULL));
		}
	}

	public void ApplyExplosionEffect() {
		Burned ();
	}
	
	private void OnCollisionEnter2D (Collision2D collision)	{
		if (!collision.collider.isTrigger) {
			Instantiate(featherParticlePrefab, transform.position, Quaternion.identity);
		}
	}
}
