/*
 * Gives a parallax shift: the object moves from its start X by the main camera's X divided by
 * scrollingAmount, so a camera at 40 with 20 moves it 2.
 */
using UnityEngine;


public class ScrollingBackground : MonoBehaviour
{
	private Vector3 originalPosition;
	
	public float scrollingAmount = 20.0f;
	
	private void Start ()
	{
		originalPosition = transform.position;
	}
	
	private void Update ()
	{
		if (Camera.main != null) {
			var position = originalPosition;
			position.x += Camera.main.transform.position.x / scrollingAmount;
		
			transform.position = position;
		}
	}
}
