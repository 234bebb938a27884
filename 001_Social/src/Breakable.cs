using UnityEngine;

/// <summary>
/// A rope segment that an explosion can snap: Break removes the hinges that hold it, so the rope
/// parts here.
/// </summary>
public class Breakable : MonoBehaviour
{
    public void Break()
    {
        foreach (HingeJoint2D joint in GetComponents<HingeJoint2D>())
        {
            Destroy(joint);
        }
    }
}
