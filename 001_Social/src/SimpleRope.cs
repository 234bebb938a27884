using UnityEngine;

/// <summary>
/// Builds a chain of hinged segments from this object to connectedBodyB plus the anchor offset, the
/// first one hinged to connectedBodyA.
/// </summary>
public class SimpleRope : MonoBehaviour
{
    public GameObject connectedBodyA; //Connect to this object
    public GameObject connectedBodyB; //Connect from this object
    public GameObject ropePrefab; //Prefab: Rigidbody, Boxcollider, HingeJoint (connected, anchored 0)
    public Vector3 connectedAnchor; //Offset from object to connect to

    void Awake()
    {
        Transform parent = transform; //Parent joint
        GameObject lastBody = null;

        var boxSize = this.ropePrefab.GetComponent<BoxCollider2D>().size;
        var ropeLength = boxSize.y;
        var height = ropeLength / 2.0f;

        var distance = Vector3.Distance(connectedBodyB.transform.position + connectedAnchor, transform.position);
        var direction = connectedBodyB.transform.position + connectedAnchor - transform.position;
        direction.Normalize();

        // The number of segments is the gap divided by the scaled segment length, rounded; a gap
        // of 3 with length 0.5 and scale 1 gives 6. A gap under half a segment gives none.
        var rope_nr = Mathf.RoundToInt(distance / (ropeLength * ropePrefab.transform.localScale.y));
        for (int i = 0; i < rope_nr; i++)
        {
            //Create a new object, setting to the prefab
            GameObject go = Instantiate(ropePrefab);

            //Easy parenting, similar to Folders
            go.transform.parent = parent;

            //Setup the joint
            HingeJoint2D joint = go.GetComponent<HingeJoint2D>();

            //Move it so it is below the lastBody
            var movementVector = direction * (ropeLength * ropePrefab.transform.localScale.y);

            if (lastBody == null)
            {
                //If first setup the joint to the object we are connecting to
                joint.connectedBody = connectedBodyA.GetComponent<Rigidbody2D>();
                // The first hinge uses the parent's local position as the anchor on body A.
                joint.connectedAnchor = parent.localPosition;

                //Connect to the center of the next
                joint.anchor = new Vector2(0f, height);

                // Segment i is placed i + 1 steps along the direction.
                go.transform.position = parent.position + movementVector;

            }
            else
            {
                //Setup the joint to the lastBody object
                joint.connectedBody = lastBody.GetComponent<Rigidbody2D>();

                //Connect to the center of the last, (top)
                joint.connectedAnchor = new Vector3(0.0f, -height);

                //Connect to the center of this, (bottom)
                joint.anchor = new Vector2(0f, height);

                //Move it to the last position
                go.transform.position = parent.position + (movementVector * (i + 1));
            }

            // The final segment also hinges to body B at the offset, even when it is the only one.
            if (i == rope_nr-1)
            {
                HingeJoint2D playerJoint = go.AddComponent<HingeJoint2D>();
                playerJoint.connectedBody = connectedBodyB.GetComponent<Rigidbody2D>();
                playerJoint.autoConfigureConnectedAnchor = false;
                playerJoint.anchor = new Vector2(0f, -height);

                // The anchor is divided by body B's x scale because joint anchors are in local
                // space; this assumes uniform scale.
                playerJoint.connectedAnchor = connectedAnchor / connectedBodyB.transform.localScale.x;
            }

            lastBody = go;
        }
    }

    public void SetAnchor(Vector3 pos)
    {
        // Stores the offset relative to body B; it only affects the rope if set before Awake
        // builds it.
        connectedAnchor = pos - connectedBodyB.transform.position;
    }

    public void OnDrawGizmos()
    {
        Gizmos.DrawLine(transform.position, connectedBodyB.transform.position + connectedAnchor);
    }
}
