/*
 * Explodes once when it collides with the assigned target object, deactivating itself and spawning
 * the explosion prefab. Later calls do nothing.
 */
using UnityEngine;
using System.Collections;

public class ExplodeOnObjectHit : MonoBehaviour
{
	public GameObject targetObject;
	public GameObject explosionPrefab;
	
	private bool exploded = false;
	
	void OnCollisionEnter2D(Collision2D coll) {
		if (coll.gameObject == targetObject) {
			StartCoroutine(Explode(0.0f));
		}
	}
	
	public IEnumerator Explode(float waitForSeconds)
	{
		yield return new WaitForSeconds(waitForSeconds);
		if (exploded) {
			yield break;
		}
		exploded = true;
		gameObject.SetActive(false);
		
		Instantiate(explosionPrefab, transform.position, Quaternion.identity);
	}
}
