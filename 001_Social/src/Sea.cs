/*
 * Acts as a water trigger volume. When an object enters, it spawns a splash at the surface above
 * that object, with emission scaled by the object's speed. While objects stay inside, it pushes
 * their rigidbodies up and sets their drag and angular drag to 0.75.
 */
using UnityEngine;


public class Sea : MonoBehaviour
{
	public GameObject seaSplash;
	
	private int count = 0;
	
	private void FixedUpdate ()
	{
	}
	
	private void OnTriggerEnter2D (Collider2D collider)
	{
		BoxCollider2D box = GetComponent<BoxCollider2D> ();
		
		Vector3 ps = collider.transform.position;
		GameObject instance = Instantiate (seaSplash); 
		ParticleSystem splash = instance.GetComponent<ParticleSystem> ();
		
		Rigidbody2D bodyWeHit = collider.GetComponent<Rigidbody2D> ();
		float vel;
		if (bodyWeHit != null) {
			vel = collider.GetComponent<Rigidbody2D> ().velocity.magnitude;
		} else {
			vel = 2.5f; // Assume it is a ball.
		}
		
		splash.emissionRate = splash.emissionRate * vel; 

		// Init is skipped when the collider's parent is tagged Ladder, unless the collider itself
		// is tagged Ladder.
		if (collider.gameObject.transform.parent == null || collider.gameObject.transform.parent.tag != "Ladder" || collider.gameObject.tag == "Ladder") {
			instance.GetComponent<SeaSplash> ().Init (vel);
		}

		Vector3 surfacePoint;
		// The surface is the sea box's Y plus half its height; the splash is then raised a further
		// 0.2.
		surfacePoint = new Vector3 (collider.transform.position.x, box.transform.position.y + box.bounds.extents.y, 0);
		instance.transform.position = surfacePoint + Vector3.up * 0.2f;
	}
	
	private void OnTriggerExit2D (Collider2D collider)
	{
	}
	
	private void OnTriggerStay2D (Collider2D collider)
	{
		Rigidbody2D body = collider.GetComponent<Rigidbody2D> ();
		BoxCollider2D box = GetComponent<BoxCollider2D> ();
		 
		var dist = transform.position.y + box.bounds.extents.y + 0.5f - collider.transform.position.y;
		
		if (body != null) {
			dist *= body.mass * 20;
			
			Vector2 forceVector = new Vector2 (0, dist);
			
			Debug.DrawRay (body.position, forceVector);
			
			body.AddForce (forceVector);
			
			body.drag = 0.75f;
			body.angularDrag = 0.75f;
		}
	}
}
