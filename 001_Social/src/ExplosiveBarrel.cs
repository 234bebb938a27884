using UnityEngine;

/// <summary>
/// An explosive barrel; its ExplodeOnHit tells it when it blows up.
/// </summary>
public class ExplosiveBarrel : MonoBehaviour
{
    public void OnExplode()
    {
        MissionManager.Event(new MissionEvent(MissionEventType.BARREL_EXPLODE));
    }
}
