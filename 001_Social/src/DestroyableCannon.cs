using UnityEngine;

/// <summary>
/// Reached by the explosion's ApplyExplosionEffect message; stops each listed behaviour and leaves
/// a lasting smoke cloud attached.
/// </summary>
public class DestroyableCannon : MonoBehaviour {

	public MonoBehaviour[] disabledStuff;
	public GameObject smokeParticlePrefab;

	void Start () {
	
	}
	
	void Update () {
	
	}

	public void ApplyExplosionEffect() {

		// Disable stuff that has to be disabled, such as AI shooting script
		foreach (MonoBehaviour disabled in disabledStuff) {
			disabled.enabled = false;
		}

		// Smoke effect for a bit
		GameObject smoke = Instantiate(smokeParticlePrefab, transform.position, transform.rotation);
		smoke.transform.localScale = new Vector3(2, 2, 2);
		// Parented so the smoke follows the cannon if it moves.
		smoke.transform.SetParent(transform);
	
		MissionManager.Event(new MissionEvent(MissionEventType.DESTROY_MISSILE_CANNON));
	}

}
