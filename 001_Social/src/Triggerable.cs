/*
 * Base class for objects that a Trigger activates, with subclasses defining OnTrigger.
 */
using UnityEngine;

public abstract class Triggerable : MonoBehaviour
{
    public abstract void OnTrigger();
}
