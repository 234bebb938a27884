/*
 * Grants a one-time bonus when a player object leaves this trigger. PlayerLogic supplies the coin
 * count, then a passed effect and a coin spawner set to that count appear.
 */
using UnityEngine;

public class HardRoute : MonoBehaviour
{
    /// <summary>
    /// Set on the first qualifying exit, so later exits give no further bonus.
    /// </summary>
    public bool passed = false;
    private ParticleSystem indicatingParticle;
    public GameObject passedPrefab;
    public GameObject coinPrefab;

    public float grantDelay = 1.0f;

    // Start is called before the first frame update
    void Start()
    {
        indicatingParticle = GetComponent<ParticleSystem>();
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.layer == LayerMask.NameToLayer("Player") && !passed
            && collision.gameObject.GetComponentInParent<PlayerLogic>() != null)
        {
            int bonusCoinCount = collision.gameObject.GetComponentInParent<PlayerLogic>().OnTraverseHardRoute();
            // The particle system comes from this same GameObject, so this deactivates the route
            // object itself.
            indicatingParticle.gameObject.SetActive(false);
            passed = true;
            Instantiate(passedPrefab, transform.position, transform.rotation);
            GameObject coin = Instantiate(coinPrefab, transform.position, transform.rotation);
            coin.GetComponent<ConstantSpawner>().spawnCount = bonusCoinCount;
        }
    }

}
