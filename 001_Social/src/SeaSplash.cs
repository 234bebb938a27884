/*
 * Plays one random splash clip with its volume scaled by the impact velocity, then destroys the
 * object after 5 seconds.
 */
using System.Collections;
using UnityEngine;

public class SeaSplash : MonoBehaviour
{
    public AudioClip[] splashClips;
    
    private const float delay = 5.0f;

    public void Init(float velocity)
    {
        var source = Utils.AddPositionalAudioSource(gameObject);
        // For example, a base volume of 1 with a velocity of 5 gives a volume of 0.5.
        source.volume = (source.volume * velocity) / 10.0f;
        source.clip = Utils.GetRandom(splashClips);
        source.Play();

        StartCoroutine(WaitAndDestroy());
    }

    IEnumerator WaitAndDestroy()
    {
        yield return new WaitForSeconds(delay);
        Destroy(gameObject);
    }
}
