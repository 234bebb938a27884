/*
 * Sends ApplyExplosionEffect to any colliding object that has a Rigidbody2D. Objects without a
 * handler ignore it.
 */
using UnityEngine;

public class ExplosionEffectApplier : MonoBehaviour {

	void OnCollisionEnter2D(Collision2D other) {
		if (other != null) {
			Rigidbody2D otherRigidbody2D = other.gameObject.GetComponent<Rigidbody2D>();
			if (otherRigidbody2D != null) {
				otherRigidbody2D.SendMessage("ApplyExplosionEffect", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
