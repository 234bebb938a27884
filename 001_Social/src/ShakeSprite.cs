/*
 * Each frame moves the object to a random local position within shakeAmount on x and y around
 * where it started, keeping z.
 */
using UnityEngine;

public class ShakeSprite : MonoBehaviour {
	Vector3 originalPos;
	
	public float shakeAmount = 1;

	private void Start() {
		originalPos = transform.localPosition;
	}

	private void Update () {
		transform.localPosition = new Vector3(Random.Range(originalPos.x - shakeAmount, originalPos.x + shakeAmount),
											  Random.Range(originalPos.y - shakeAmount, originalPos.y + shakeAmount),
											  originalPos.z);
	}
}
