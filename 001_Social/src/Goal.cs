/*
 * Rewards people who reach this trigger while the level is running. The Human is marked saved,
 * LevelConfig returns a coin count that sets a spawned coin spawner, and confetti and a random
 * sound play. Start caches the scene's LevelConfig and the local AudioSource that the trigger
 * handler uses.
 */
using UnityEngine;

public class Goal : MonoBehaviour
{

    public GameObject coinPrefab;
    public GameObject confettiPrefab;
    public AudioClip[] onGoalSounds;

    AudioSource audioSource;

    private LevelConfig levelConfig;
    private MissionManager missionManager;

    void Start()
    {
        levelConfig = FindObjectOfType<LevelConfig>();
        missionManager = FindObjectOfType<MissionManager>();
        audioSource = GetComponent<AudioSource>();
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == Constants.TAG_PEOPLE && levelConfig.levelState == LevelConfig.LevelState.RUNNING)
        {
            Human human = other.gameObject.GetComponent<Human>();
            if (human != null)
            {
                human.OnSave(gameObject);
            }
            if(levelConfig != null)
            {
                int coinCount = levelConfig.OnSave(human);
                // Spawn positions are relative: the prefab's own stored position is added to the
                // goal's position.
                GameObject coin = Instantiate(coinPrefab, (coinPrefab.transform.position + transform.position), Quaternion.identity);
                coin.GetComponent<ConstantSpawner>().spawnCount = coinCount;
            }
            Instantiate(confettiPrefab, (confettiPrefab.transform.position + transform.position), Quaternion.identity);
            audioSource.clip = Utils.GetRandom(onGoalSounds);
            audioSource.Play();
        }
    }
}
