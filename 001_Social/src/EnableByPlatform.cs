/*
 * Deactivates its game object in Awake unless the running platform is in the list.
 */
using UnityEngine;

public class EnableByPlatform : MonoBehaviour {

	public RuntimePlatform[] platforms;

	void Awake () {
		if (System.Array.IndexOf(platforms, Application.platform) == -1) {
			gameObject.SetActive(false);
		}
	}

}
