using System;
using UnityEngine;

/// <summary>
/// Spawns the player's chopper here: the selected choppa when it starts, or the given one. Each
/// spawn replaces the chopper spawned before.
/// </summary>
public class PlayerSpawn : MonoBehaviour
{
    /// <summary>
    /// One chopper prefab per choppa, each with a ChoppaPrefabType naming its Choppa.Id.
    /// </summary>
    public GameObject[] choppaPrefabs;

    private GameObject spawnedPlayer;

    void Start()
    {
        SpawnPlayer();
    }

    /// <summary>
    /// Returns the new chopper. Without a choppa, the selected one is spawned.
    /// </summary>
    public GameObject SpawnPlayer(Choppa choppa = null)
    {
        if (choppa == null)
        {
            choppa = GlobalPlayerState.Instance.SelectedChoppa;
        }

        GameObject prefab = Array.Find(choppaPrefabs, p => p.GetComponent<ChoppaPrefabType>().choppaId == choppa.Id);

        // Destroy takes effect at the end of the frame; deactivating first keeps the old chopper
        // out of lookups such as the stats bars' FindObjectOfType.
        if (spawnedPlayer != null)
        {
            spawnedPlayer.SetActive(false);
            Destroy(spawnedPlayer);
        }

        spawnedPlayer = Instantiate(prefab, transform.position, transform.rotation);
        return spawnedPlayer;
    }
}
