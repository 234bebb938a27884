/*
 * Spawns a human prefab picked by Utils.GetRandom at each direct child tagged HumanSpawn, hides
 * that marker and records the spawned object in spawnedHumans.
 */
using System.Collections.Generic;
using UnityEngine;

public class Platform : MonoBehaviour
{
    public GameObject[] humans;
    public List<GameObject> spawnedHumans = new List<GameObject>(); 

    // Start is called before the first frame update
    void Start()
    {
        Setup();
    }

    void Setup()
    {
        foreach (Transform child in transform)
        {
            if (child.CompareTag("HumanSpawn"))
            {
                spawnedHumans.Add(Instantiate(Utils.GetRandom(humans), child.position, child.rotation));
                child.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// The hidden markers are still children with the same tag, so Setup spawns a fresh human at
    /// each of them.
    /// </summary>
    public void Reset()
    {
        foreach (GameObject human in spawnedHumans)
        {
            Destroy(human);
        }
        
        Setup();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
