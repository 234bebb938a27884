using UnityEngine;

/// <summary>
/// Attaches to the player object without adding behaviour of its own.
/// </summary>
public class Player : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
