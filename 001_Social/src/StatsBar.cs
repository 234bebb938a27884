using UnityEngine;

/// <summary>
/// Has no behaviour; it only serves as a component to attach.
/// </summary>
public class StatsBar : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
