using UnityEngine;

public class OilPump : MonoBehaviour
{
    public GameObject crank;
    public GameObject hull;
    
    // Start is called before the first frame update
    void Start()
    {
        // Stops the moving crank from colliding with its own hull; both collider types must be
        // present.
        Physics2D.IgnoreCollision(crank.GetComponent<BoxCollider2D>(), hull.GetComponent<PolygonCollider2D>());
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
