/*
 * When a collider enters the trigger, asks its Rigidbody2D's object to run ApplyBurnedEffect;
 * nothing fails if no component handles it.
 */
using UnityEngine;

public class SmokeThings : MonoBehaviour {

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other != null)
        {
            Rigidbody2D rigidbody = other.gameObject.GetComponent<Rigidbody2D>();
            if (rigidbody != null)
                rigidbody.SendMessage("ApplyBurnedEffect", SendMessageOptions.DontRequireReceiver);
        }
    }
}
