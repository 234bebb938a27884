/*
 * Casts a ray straight down, up to minDistance, every frame and keeps one particle instance at the
 * hit point, with an emission rate that grows as the surface gets closer. Emission drops to zero
 * when nothing is hit or, with usePlayerState set, once the player is dead.
 */
using UnityEngine;


public class RaycastWindParticles : MonoBehaviour {
	public float minDistance = 0;

	public float emissionRate = 0;

	public LayerMask mask;

	public GameObject particlePrefab;

	public bool collideWithTriggers = false;

	private GameObject particleInstance;

	public bool usePlayerState = true;

	private PlayerLogic player;
	
	// Use this for initialization
	private void Start () {
		if (usePlayerState) {
			player = FindObjectOfType<PlayerLogic>();
		}
	}
	
	// Update is called once per frame
	private void Update () {
		var hit = Physics2D.Raycast (transform.position, Vector2.down, minDistance, mask.value);

		if ((usePlayerState && !player.IsDead()) || !usePlayerState) {
			if (hit.collider != null) {
				// Ignored hits return early and leave the last emission rate in place.
				if ((!collideWithTriggers && hit.collider.isTrigger) || hit.collider.transform == transform) {
					return;
				}

				float distance = Vector2.Distance (transform.position, hit.point);

				if (!particleInstance) {
					particleInstance = Instantiate (particlePrefab, hit.point, particlePrefab.transform.rotation);
				}

				particleInstance.transform.position = hit.point;
				// For example, minDistance 3 with a hit at distance 1 and emissionRate 10 gives a
				// rate of 20.
				particleInstance.GetComponent<ParticleSystem> ().emissionRate = (minDistance - distance) * emissionRate;
			} else if (particleInstance) {
				particleInstance.GetComponent<ParticleSystem> ().emissionRate = 0;
			}
		} else {
			if (particleInstance) {
				particleInstance.GetComponent<ParticleSystem> ().emissionRate = 0;
			}
		}
	}
}
