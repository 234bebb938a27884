/*
 * Drives a lava ball through a timed life. ARMING grows it from scale 0.1 to 5 while it shakes in
 * place and its audio fades in. FIRING pushes it for fireTime, and IDLE lets it drift before it
 * shrinks away and is destroyed. stateTime counts from the start of the current state, and each
 * transition zeroes it.
 */
using DG.Tweening;
using UnityEngine;

public class LavaBall : MonoBehaviour
{

    public enum LavaBallState
    {
        ARMING,
        FIRING,
        IDLE
    }

    public AudioClip explodeClip;
    public AudioClip onHitClip;

    public float armTime = 2f;
    public float fireTime = 0.25f;
    public float idleTime = 5f;

    public float fireForceMagnitude = 50000f;

    private Vector3 originalPosition;
    public float shakeIntensity = 0.1f;

    public LavaBallState state;
    public float stateTime;
    public Vector2 fireForce;
    private Rigidbody2D rigidBody;

    private AudioSource audioSource;

    private Animator animator;

    private void Start()
    {
        Arm();

        rigidBody = this.GetComponent<Rigidbody2D>();

        // x is random in [-0.5, 0.5] and y is 1. With the default magnitude, x = 0.2 gives
        // fireForce (10000, 50000): mostly upward with a random lean.
        Vector2 direction = new Vector2(Random.Range(-0.5f, .5f), 1f);
        fireForce = direction * fireForceMagnitude;

        // The shake is applied around this captured point each step rather than building up.
        originalPosition = transform.position;

        audioSource = this.GetComponent<AudioSource>();
        audioSource.volume = 0f;
        audioSource.DOFade(1, armTime);

        animator = this.GetComponent<Animator>();
    }

    private void Arm()
    {
        stateTime = 0f;
        state = LavaBallState.ARMING;
        transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        transform.DOScale(5f, armTime);

    }

    private void FixedUpdate()
    {
        // Inside FixedUpdate, Time.deltaTime returns the fixed step, so stateTime is in seconds.
        stateTime += Time.deltaTime;

        if (state == LavaBallState.ARMING)
        {
            // Add random movement
            Vector3 randomOffset = new Vector3(
                Random.Range(-shakeIntensity, shakeIntensity),
                Random.Range(-shakeIntensity, shakeIntensity),
                0f);
            transform.position = originalPosition + randomOffset;

            if (stateTime > armTime)
            {
                Fire();
            }
        }
        else if (state == LavaBallState.FIRING)
        {
            if (stateTime > fireTime)
            {
                Idle();
            }
            else
            {
                // The force is added on every fixed step while FIRING, not once, so the total push
                // grows with fireTime.
                rigidBody.AddForce(fireForce);
            }
        }
        else if (state == LavaBallState.IDLE)
        {
            if (stateTime > idleTime)
            {
                // After idleTime seconds the ball scales to zero over another idleTime, and
                // OnComplete then destroys it.
                transform.DOScale(0, idleTime).OnComplete(OnComplete);
            }
        }
    }

    void OnComplete()
    {
        Destroy(this.gameObject);
    }

    private void Idle()
    {
        state = LavaBallState.IDLE;
        stateTime = 0f;
    }

    private void Soaked()
    {
        animator.SetTrigger("soak");
    }

    private void Fire()
    {
        state = LavaBallState.FIRING;
        stateTime = 0f;

        audioSource.Stop();
        audioSource.PlayOneShot(explodeClip);
    }

    public void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.tag == Constants.TAG_SEA)
        {
            Soaked();
        }
    }

    public void OnCollisionEnter2D(Collision2D collision)
    {
        // Only impacts faster than 5 units per second play the hit sound.
        if (collision.relativeVelocity.magnitude > 5)
        {
            audioSource.PlayOneShot(onHitClip);
        }
    }
}
