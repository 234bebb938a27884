/*
 * Blows the object up when a collision's relative speed exceeds the threshold, or when another
 * script starts Explode with a delay.
 */
using UnityEngine;
using System.Collections;

public class ExplodeOnHit : MonoBehaviour {

	public GameObject explosionPrefab;
	public float neededExplosionForce;

	private bool exploded = false;
	public bool IsExploded(){
		return exploded;
	}

	void OnCollisionEnter2D(Collision2D coll) {
		if (coll.relativeVelocity.magnitude > neededExplosionForce) {
			StartCoroutine(Explode(0.0f));
		}
	}

	public IEnumerator Explode(float waitForSeconds)
	{
		yield return new WaitForSeconds(waitForSeconds);
		// Checked after the wait, so that several pending explosions, such as a hit plus a chained
		// blast, produce only one.
		if (exploded) {
			yield break;
		}

		//hack to update the state of the ExplosiveBarrel before disabling it
		ExplosiveBarrel barrelFunctionalityObject = GetComponent<ExplosiveBarrel>();
		if (barrelFunctionalityObject != null) {
			barrelFunctionalityObject.OnExplode();
		}

		exploded = true;
		gameObject.SetActive(false);

		Instantiate(explosionPrefab, transform.position, Quaternion.identity);
	}
}
