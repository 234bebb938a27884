/*
 * Replaces this placeholder with a spawner instance at its position and rotation, then deactivates
 * the placeholder. An assigned spawner prefab takes priority; otherwise a prefab is loaded from
 * Resources according to spawnerSet.
 */
using UnityEngine;

[System.Serializable]
public class SpawnerSelection : MonoBehaviour
{
	[HideInInspector] public SpawnerSet spawnerSet;
	[HideInInspector] public GameObject spawner;
	[HideInInspector] public int index;
	
	// Use this for initialization
	void Start ()
	{      
		GameObject go = null;
		
		if (spawner != null) {
			go = Instantiate (spawner, transform.position, transform.rotation);
			
			// A negative x scale on the placeholder is carried over by flipping the sign of the
			// copy's x scale. For example, a placeholder x of -1 and a prefab x of 2 gives -2.
			if (transform.localScale.x < 0.0f) {
				Vector3 scale = go.transform.localScale;
				scale.x *= -1.0f;
				go.transform.localScale = scale;
			}
			
			gameObject.SetActive (false);
			if (transform.parent != null) {
				go.transform.parent = transform.parent.transform;
			}
			
			return;
		}else{
			Debug.LogWarning("Deprecated spawner selection");
		}
		
		switch (spawnerSet) {
		case SpawnerSet.EASY:
			go = Instantiate (Resources.Load ("Spawners/Selections/SpawnerEasy"), transform.position, transform.rotation) as GameObject;      
			break;
		case SpawnerSet.MEDIUM:
			go = Instantiate (Resources.Load ("Spawners/Selections/SpawnerMedium"), transform.position, transform.rotation) as GameObject;      
			break;        
		case SpawnerSet.HARD:
			go = Instantiate (Resources.Load ("Spawners/Selections/SpawnerHard"), transform.position, transform.rotation) as GameObject;      
			break;
		case SpawnerSet.LOOT:
			go = Instantiate (Resources.Load ("Spawners/Selections/SpawnerLoot"), transform.position, transform.rotation) as GameObject;      
			break;
		}
		// The Resources fallback ignores the placeholder's scale and only reparents the copy to
		// the placeholder's parent.
		if (transform.parent != null) {
			go.transform.parent = transform.parent.transform;       
		}
		gameObject.SetActive (false);
	}      
	
	public enum SpawnerSet
	{
		EASY,
		MEDIUM,
		HARD,
		LOOT
	}  
}
