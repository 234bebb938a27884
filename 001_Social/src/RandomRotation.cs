using UnityEngine;

public class RandomRotation : MonoBehaviour
{
	public float startAngle = 0;
	public float endAngle = 360;

	// Use this for initialization
	void Start ()
	{
		// Random.Range with floats includes both ends, so the added Z rotation lies between
		// startAngle and endAngle inclusive.
		transform.Rotate (new Vector3 (0, 0, Random.Range (startAngle, endAngle)));
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
