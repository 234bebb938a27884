/*
 * Applies a one-time blast when spawned. Each collider in the radius is treated either as a
 * player, which takes damage and a far larger push, or as a body. A body may chain-explode or
 * break as a rope, then gets ApplyExplosionEffect and a push. The camera then shakes and a random
 * sound plays.
 */
using UnityEngine;
using System.Collections.Generic;

public class Explosion : MonoBehaviour {

	public AudioClip[] explosionSounds;
	public float radius = 5.0f;
	public float power = 50000.0f;
	/// <summary>
	/// Multiplies power for players, so the defaults give 50000 × 100 = 5,000,000.
	/// </summary>
	public float choppaPowerIncreaser = 100.0f;

	void Start () 
	{
		Vector3 selfPos = transform.position;
		Vector2 explosionPos = new Vector2(selfPos.x, selfPos.y);
		
		Collider2D[] colliders = Physics2D.OverlapCircleAll(explosionPos, radius);
		HashSet<PlayerLogic> hitPlayers = new HashSet<PlayerLogic>();
		foreach (Collider2D hit in colliders) {
			if (hit.transform.tag == Constants.TAG_PLAYER && hit.transform.parent != null) {
				PlayerLogic playerLogic = hit.transform.parent.GetComponent<PlayerLogic>();
				// A player with several colliders in range is damaged and pushed once.
				if (playerLogic != null && hitPlayers.Add(playerLogic)) {
					playerLogic.TakeDamage();
					AddExplosionForce(playerLogic.RigidBody, power * choppaPowerIncreaser, selfPos, radius);
				}
			}
			else {
				Rigidbody2D rb = hit.GetComponent<Rigidbody2D>();
				if (rb != null) {

					if (hit.transform.tag == Constants.TAG_EXPLOSIVE && hit.gameObject != null) {
						// The chained barrel waits 1.5 seconds before it blows up, which staggers
						// nearby explosions.
						StartCoroutine(hit.transform.GetComponent<ExplodeOnHit>().Explode(1.5f));
					}
					if (hit.transform.CompareTag("rope2D")) {
						Breakable breakComponent = hit.gameObject.GetComponent<Breakable>();
						breakComponent.Break ();
					}

					// Call apply explosion effect for other scripts if needed
					hit.SendMessage("ApplyExplosionEffect", SendMessageOptions.DontRequireReceiver);

					AddExplosionForce(rb, power, selfPos, radius);
				}
			}
		}

		if (Camera.main != null) {
			FollowPlayer followPlayer = Camera.main.GetComponent<FollowPlayer>();
			if (followPlayer != null) {
				followPlayer.ScreenShake(0.2f, 0.3f);
			}
		}

		// Play sound
		AudioSource audio = GetComponent<AudioSource>();
		// The integer Random.Range leaves out its upper bound, so every clip index can be picked.
		audio.clip = explosionSounds[Random.Range(0, explosionSounds.Length)];
		audio.Play();
	}

	/// <summary>
	/// Pushes along the line from the blast to the body with the full force at any distance. A body
	/// exactly at the blast point gets a zero direction and only the random spin.
	/// </summary>
	public static void AddExplosionForce(Rigidbody2D body, float explosionForce, Vector3 explosionPosition, float explosionRadius) {
		// Using some magic voodoo with vectors to calculate the distance between explosion and injury
		Vector3 direction = body.transform.position - explosionPosition;
		
		// Add the reward to the victim
		body.AddForce(direction.normalized * explosionForce);
		body.AddTorque(Random.Range(1.0f, 100.0f));
	}

	public void OnDrawGizmos() {
	}

}
