/*
 * Every spawnTime seconds, plays the oil spawning particles and a random drop sound through a
 * positional audio source, then restarts the initial particle. That particle's lifetime is set to
 * spawnTime, so it lasts one cycle.
 */
using UnityEngine;

public class OilSpiller : MonoBehaviour
{
    public ParticleSystem initialParticle;
    public ParticleSystem oilSpawningParticle;
    public AudioClip[] dropSounds;

    int lastCount;

    AudioSource audioSource;

    public float timer;
    
    public float spawnTime = 5f;
    // Start is called before the first frame update
    void Start()
    {
        lastCount = 0;

        audioSource = Utils.AddPositionalAudioSource(gameObject);

        initialParticle.startLifetime = spawnTime;
    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;

        if (timer > spawnTime)
        {
            oilSpawningParticle.Play();
            audioSource.PlayOneShot(Utils.GetRandom(dropSounds));
            timer = 0;
            initialParticle.Play();
        }
    }
}
