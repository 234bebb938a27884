using UnityEngine;

/// <summary>
/// Small helpers shared by the scripts.
/// </summary>
public static class Utils
{
    /// <summary>
    /// A random element of a non-empty array.
    /// </summary>
    public static T GetRandom<T>(this T[] array)
    {
        return array[Random.Range(0, array.Length)];
    }

    /// <summary>
    /// Adds an AudioSource heard from the object's position: full volume within 10 units of the
    /// listener, fading linearly to silence at 50. It keeps the default volume and does not play on
    /// awake.
    /// </summary>
    public static AudioSource AddPositionalAudioSource(GameObject go)
    {
        AudioSource source = go.AddComponent<AudioSource>();
        source.playOnAwake = false;
        source.spatialBlend = 1.0f;
        source.rolloffMode = AudioRolloffMode.Linear;
        source.minDistance = 10.0f;
        source.maxDistance = 50.0f;
        return source;
    }
}
