/*
 * Plays a random hit clip through a positional audio source when a collision's relative speed
 * exceeds treshold.
 */
using UnityEngine;

public class SoundOnHit : MonoBehaviour
{
    public AudioClip[] hits;
    public float baseVolume = 1.0f;
    public float treshold = 1.0f;
    private AudioSource audioSource;

    void Start()
    {
        audioSource = Utils.AddPositionalAudioSource(gameObject);
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        // Children of a Ladder-tagged parent make sound only if they are tagged Ladder themselves.
        if (coll.gameObject.transform.parent != null && coll.gameObject.transform.parent.tag == "Ladder")
        {
            if (coll.gameObject.tag != "Ladder")
                return;
        }

        // With treshold 1, contacts slower than 1 unit per second stay silent.
        float vel = coll.relativeVelocity.magnitude;
        if (vel > treshold && audioSource != null)
        {
            audioSource.PlayOneShot(Utils.GetRandom(hits), baseVolume);
        }
    }

    void Update()
    {

    }
}
