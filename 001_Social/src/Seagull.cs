/*
 * Runs a seagull as a small state machine from Update. While sleeping it calls out at random
 * intervals, and once the player comes within seagullAttackDistance it faces the player and
 * launches. The launch force is applied for one frame, then the bird idles for four seconds,
 * reports a survived attack at most once per bird, and sleeps again. An explosion moves it to
 * NEUTRALIZED, which Update has no branch for, so it stops acting. Physical hits play a sound and
 * spawn feathers, limited by a one-second cooldown.
 */
using UnityEngine;

public class Seagull : MonoBehaviour {
	public AudioClip attackSound, idleSound;
	public AudioClip[] hitSounds;
	public GameObject featherParticlePrefab;
	private Animator animator;
	private AudioSource audioSource;

	private SeagullState state;
	private float stateTime;
	private bool facingRight = false;

	public float seagullAttackDistance = 5f;
	public float seagullAttackForce = 5f;

	bool jumpRight;

	private MissionManager missionManager;
	private bool survived;

	private PlayerLogic player;
	private Rigidbody2D rb;

	private float nextYell;

	private float collisionCooldown = 1f;
	private float collisionCooldownTimer;

	private void Awake() {
		animator = GetComponent<Animator>();
		audioSource = Utils.AddPositionalAudioSource(gameObject);
		missionManager = FindObjectOfType<MissionManager>();
		UpdatePlayer();
		// The int overload of Random.Range excludes its upper bound, so the first call comes after
		// 6 to 11 seconds of stateTime.
		nextYell = Random.Range(6, 12);
		rb = GetComponent<Rigidbody2D>();

		Sleep();
	}

	private void UpdatePlayer() {
		// Looks the player up again when the cached one is gone or dead, so a respawned player
		// gets tracked.
		if (player == null || player.IsDead()) {
			player = FindObjectOfType<PlayerLogic>();
		}
	}

	private void Update() {
		if (!LevelConfig.IsRunning()) return;

		if (collisionCooldownTimer > 0) collisionCooldownTimer -= Time.deltaTime;

		UpdatePlayer();
		if (player == null) return;
		Transform choppa = player.transform;

		stateTime += Time.deltaTime;

		if (state == SeagullState.SLEEP) {
			if (stateTime > nextYell && !audioSource.isPlaying) {
				audioSource.PlayOneShot(idleSound);
				nextYell = stateTime + Random.Range(6, 12);
			}

			//determine distance from choppa
			float distance = Vector3.Distance(choppa.position, transform.position);

			//flap outta there!

			if (distance < seagullAttackDistance) {
				Attack();
				// True when the bird is left of the player, so it launches toward the player: a
				// bird at x 2 and a player at x 5 give 2 - 5 < 0, so it jumps right.
				jumpRight = transform.position.x - choppa.position.x < 0;
				if (facingRight && !jumpRight || ! facingRight && jumpRight)
					Flip();
			}
		} else if (state == SeagullState.ATTACK) {
			Vector3 direction = new Vector3(jumpRight ? 1 : -1, 1, 0);
			// This runs for a single frame because Idle follows at once; with jumpRight and a
			// force of 5 the pushed vector is (5, 5, 0).
			GetComponent<Rigidbody2D>().AddForce(direction * seagullAttackForce);

			Idle();
		} else if (state == SeagullState.IDLE) {
			if (stateTime > 4) {
				if (missionManager != null && ! survived && ! FindObjectOfType<PlayerLogic>().IsDead()) {
					survived = true;
					missionManager.LaunchEvent(new MissionEvent(MissionEventType.SEAGULL_ATTACK_SURVIVED));
				}

				Sleep();
				animator.SetTrigger("idle");
			}
		}
	}

	void Sleep() {
		state = SeagullState.SLEEP;
	}

	void Attack() {
		state = SeagullState.ATTACK;
		animator.SetTrigger("fly");
		stateTime = 0;
		audioSource.Stop();
		audioSource.PlayOneShot(attackSound);
		transform.rotation = Quaternion.identity;	// if the bird dives just as it's hit that nulls its rotation out
	}

	void Idle() {
		state = SeagullState.IDLE;
		stateTime = 0;
	}

	private void Neutralize() {
		// The guard limits the burn trigger and the NEUTRALIZE_SEAGULL event to one per bird,
		// however many explosions hit it.
		if (state != SeagullState.NEUTRALIZED) {
			state = SeagullState.NEUTRALIZED;
			animator.SetTrigger("burn");
			stateTime = 0;
			MissionManager.Event(new MissionEvent(MissionEventType.NEUTRALIZE_SEAGULL));
			GetComponent<Rigidbody2D>().freezeRotation = false;
		}
	}

	public void OnCollisionEnter2D(Collision2D collision) {
		// there is a collider on the beak that hurts the player while the bird is attacking. We need this to not make noise nor particles.

		if (collisionCooldownTimer <= 0 && !collision.collider.isTrigger) {	// filter out beak collisions
			// Restarting the timer here means contacts within the next second make no sound and no
			// feathers.
			collisionCooldownTimer = collisionCooldown;

			audioSource.Stop();
			audioSource.clip = hitSounds.GetRandom();
			audioSource.Play();
			Instantiate(featherParticlePrefab, transform.position, Quaternion.identity);
		}
	}

	public void ApplyExplosionEffect() {
		Neutralize();
	}

	private void Flip() {
		facingRight = !facingRight;
		// Negating the x scale mirrors the sprite and its children.
		transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
	}

    public enum SeagullState
    {
        SLEEP, ATTACK, NEUTRALIZED, IDLE
    }
}
