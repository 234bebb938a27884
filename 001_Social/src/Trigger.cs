/*
 * On each 2D trigger entry, calls OnTrigger on every listed Triggerable in array order. In the
 * editor it draws a gizmo line from itself to each target.
 */
using UnityEngine;

public class Trigger : MonoBehaviour
{
    public Triggerable[] triggerables;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnTriggerEnter2D(Collider2D collision)
    {
        for(int i = 0;i < triggerables.Length;i++)
        {
            var t = triggerables[i];
            t.OnTrigger();
        }
    }

    public void OnDrawGizmos()
    {
        for(int i = 0;i < triggerables.Length;i++)
        {
            var t = triggerables[i];
            Gizmos.DrawLine(transform.position, t.transform.position);
        }
    }
}
