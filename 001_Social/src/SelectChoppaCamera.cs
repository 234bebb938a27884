/*
 * Every frame moves the main camera so its x position scales with the screen aspect.
 */
using UnityEngine;

public class SelectChoppaCamera : MonoBehaviour {

	void Update () {
		if(Camera.main != null) {
            // Example: aspect 2.0 gives x 6.8.
            float newScreenPosx = (3.4f * Camera.main.aspect);
            Camera.main.transform.position = new Vector3(newScreenPosx, 0, -10);
		}
	}
}
