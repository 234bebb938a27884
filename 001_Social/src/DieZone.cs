using UnityEngine;

public class DieZone : MonoBehaviour {

	/**
	Object colliders with the player and kills it
	*/
	void OnTriggerEnter2D (Collider2D collider) 
	{
		PlayerLogic player = collider.GetComponentInParent<PlayerLogic>();			
		// Ladder colliders belong under the player too, so a dangling ladder touching the zone
		// does not kill.
		if (player != null && collider.gameObject.tag != "Ladder")
		{
			player.Die();
		}
	}
}
