/*
 * On Awake, picks one entry of yPositions at random and either sets the object's Y to it or adds
 * it to the current Y when relativeToOriginalYPosition is set.
 */
using UnityEngine;

public class RandomizeYPosition : MonoBehaviour {
	public bool relativeToOriginalYPosition;
	public float[] yPositions;

	// Use this for initialization
	void Awake () {
		int roll = Random.Range(0, 99999);

		// Each entry gets an equal slice of the roll, so 3 entries give slices of 33333; an empty
		// array throws on this division.
		int chunk = 99999 / yPositions.Length;

		int chosenIndex = 0;

		float yPos = relativeToOriginalYPosition ? 0 : transform.position.y;

		for (int i = 1; i <= yPositions.Length; i ++) {
			if (roll < chunk * i) {
				chosenIndex = i - 1;
				yPos = yPositions [chosenIndex];
				break;
			}
		}

		if (!relativeToOriginalYPosition) {
			transform.position = new Vector3 (
				transform.position.x,
				yPos,
				transform.position.z
			);
		} else {
			transform.position = new Vector3 (
				transform.position.x,
				transform.position.y + yPos,
				transform.position.z
			);
		}
	}
}
