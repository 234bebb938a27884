/*
 * Replaces each direct child tagged spawnTag with a prefab instance that copies its position,
 * rotation and local scale. Each instance is parented here and recorded in spawnedObjects.
 */
using UnityEngine;
using System.Collections;

public class Spawner : MonoBehaviour
{
    public string spawnTag;
    public GameObject prefab;
    public ArrayList spawnedObjects = new ArrayList();

    // Use this for initialization
    void Start()
    {
        //Setup all the spawners
        foreach(Transform child in this.transform) 
        {
            if(child.CompareTag(spawnTag))
            {
                // The marker child is deactivated so that only the spawned copy stays active.
                child.gameObject.SetActive(false);
                GameObject obj =  GameObject.Instantiate(prefab, child.gameObject.transform.position, child.gameObject.transform.rotation);
                obj.transform.parent = this.transform;
                obj.transform.localScale = child.transform.localScale;

                spawnedObjects.Add(obj);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
