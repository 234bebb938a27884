/*
 * On start, instantiates a prefab picked by Utils.GetRandom at this object's position and
 * rotation, gives it this object's parent if any, then deactivates itself.
 */
using UnityEngine;

public class MultiSpawner : MonoBehaviour
{
    public GameObject[] prefabs;

    GameObject spawned;

    private void Start()
    {
        SpawnStuff();
    }

    private void SpawnStuff()
    {
        if (spawned != null)
        {
            Destroy(spawned);
            spawned = null;
        }

        spawned = Instantiate(Utils.GetRandom(prefabs), transform.position, transform.rotation);

        if (transform.parent != null)
        {
            spawned.transform.parent = transform.parent;
        }

        gameObject.SetActive(false);
    }
}
