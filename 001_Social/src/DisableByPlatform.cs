/*
 * Deactivates its game object in Awake when the running platform is in the list.
 */
using UnityEngine;

public class DisableByPlatform : MonoBehaviour {

	public RuntimePlatform[] disableForPlatforms;

	void Awake () {
		if (System.Array.IndexOf(disableForPlatforms, Application.platform) > -1) {
			gameObject.SetActive(false);
		}
	}

}
