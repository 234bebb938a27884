using UnityEngine;

/// <summary>
/// Marks a chopper prefab's root with the Choppa.Id it shows.
/// </summary>
public class ChoppaPrefabType : MonoBehaviour
{
    public string choppaId;
}
