/*
 * Changes which scene objects are active when the player enters this trigger, and can first pull
 * the player onto the trigger's position.
 */
using DG.Tweening;
using UnityEngine;

public class TutorialTrigger : MonoBehaviour
{
    public GameObject[] enabledObjects;
    public GameObject[] disabledObjects;

    public bool snapToPosition;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnTriggerEnter2D(Collider2D collision)
    {
        // Only colliders on the layer named Player count; anything else entering is ignored.
        if(collision.gameObject.layer == LayerMask.NameToLayer("Player")) {
            if (snapToPosition)
            {
                // Zero the velocity so leftover momentum doesn't carry the body off while it
                // tweens here over a quarter second.
                FindObjectOfType<PlayerLogic>().RigidBody.velocity = new Vector2(0, 0);
                FindObjectOfType<PlayerLogic>().RigidBody.DOMove(transform.position, 0.25f);
            }

            foreach (var disabledObject in disabledObjects)
            {
                disabledObject.SetActive(false);
            }

            // This runs after the disable loop, so an object listed in both arrays ends up active.
            foreach (var enabledObject in enabledObjects)
            {
                enabledObject.SetActive(true);
            }
        }
        
    }
}
