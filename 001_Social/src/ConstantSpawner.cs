/*
 * Repeatedly instantiates a prefab at a random point inside a rectangle offset from this object,
 * with a randomized wait between spawns. Update adds frame time to the timer; once the timer
 * passes spawnTime, it spawns, rerolls the interval and resets the timer.
 */
using UnityEngine;

public class ConstantSpawner : MonoBehaviour {
	public GameObject spawnedPrefab;
	public Rect spawnArea;
	public float baseSpawnTime, spawnRange;
	public float spawnTime, timer;
	/// <summary>
	/// A value of -1 means unlimited spawns. Any other value is decremented on each spawn, and
	/// nothing spawns once it is zero or below.
	/// </summary>
	public int spawnCount = -1;

	// Use this for initialization
	void Start () {
		assignNewSpawnTime();
	}

	void assignNewSpawnTime () {
		// With baseSpawnTime 2 and spawnRange 0.5, the interval falls between 1.5 and 2.5 seconds.
		spawnTime = baseSpawnTime + Random.Range(-spawnRange, spawnRange);
	}

	// Update is called once per frame
	void Update () {

		timer += Time.deltaTime;

		if (timer > spawnTime) {
			if(spawnCount != -1)
			{
				if(spawnCount > 0)
				{
					spawnCount--;
				}else{
					return;
				}
			}

			var go = Instantiate(spawnedPrefab);
			go.transform.position = new Vector3(Random.Range(transform.position.x + spawnArea.x, transform.position.x + spawnArea.x + spawnArea.width), Random.Range(transform.position.y + spawnArea.y, transform.position.y + spawnArea.y + spawnArea.height), go.transform.position.z);
			assignNewSpawnTime();
			timer = 0;
			if(go.GetComponent<Rigidbody2D>())
				go.GetComponent<Rigidbody2D>().AddForce(new Vector2(0f, Random.Range(-9000f, 9000f)));
		}
	}

    public void OnDrawGizmos()
    {
		// Only the bottom and left edges of spawnArea are drawn.
		Gizmos.DrawLine(new Vector3(transform.position.x + spawnArea.x, transform.position.y + spawnArea.y, 0), new Vector3(transform.position.x+spawnArea.x+spawnArea.width, transform.position.y + spawnArea.y, 0));
		Gizmos.DrawLine(new Vector3(transform.position.x + spawnArea.x, transform.position.y + spawnArea.y, 0), new Vector3(transform.position.x+spawnArea.x, transform.position.y + spawnArea.y+spawnArea.height, 0));
    }
}
