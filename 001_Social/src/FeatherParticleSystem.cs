/*
 * Destroys its game object five seconds after Start.
 */
using UnityEngine;
using System.Collections;

public class FeatherParticleSystem : MonoBehaviour {
    private const float delay = 5;

    // Use this for initialization
    void Start() {
        StartCoroutine(WaitAndDestroy());
    }

    IEnumerator WaitAndDestroy() {
        yield return new WaitForSeconds(delay);

        Destroy(gameObject);
    }
}
