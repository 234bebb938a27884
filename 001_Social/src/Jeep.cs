/*
 * Turns the jeep into a burning wreck when it is hit. ApplyExplosionEffect marks it DEAD and
 * starts a delayed coroutine that spawns an explosion and an attached smoke effect, then fires the
 * "burn" animator trigger.
 */
using UnityEngine;
using System.Collections;

public class Jeep : MonoBehaviour
{

    public enum JeepState : int
    {
        IDLE,
        DEAD
    }

    private Animator animator;
    public JeepState state;

    public GameObject explosionPrefab;
    public GameObject smokePrefab;

    private void Start()
    {
        animator = this.GetComponent<Animator>();
    }

    void Update()
    {

    }

    public void ApplyExplosionEffect()
    {
        // The DEAD check turns repeated hits into no-ops, so only the first hit spawns effects.
        if (state != JeepState.DEAD)
        {
            state = JeepState.DEAD;
            StartCoroutine(Explode(.3f));
        }
    }

    public IEnumerator Explode(float delay)
    {

        yield return new WaitForSeconds(delay);

        Instantiate(explosionPrefab, this.transform.position, Quaternion.identity);
        GameObject smoke = Instantiate(smokePrefab, this.transform.position, Quaternion.identity);
        smoke.transform.SetParent(this.transform);

        animator.SetTrigger("burn");
    }
}
