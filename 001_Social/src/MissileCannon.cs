using System;
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;

 ///<remarks>
 /// This class acts as the state machine for a MissileCannon game object.
 ///
 ///States:
 ///SPAWNED -> The cannon has just been spawned. It moves to "IDLE" right away, or with a randomized angle after a random delay and a reload. The cannon cannot attack in this state.
 ///IDLE -> The cannon is idle and can attack. If the player comes near, the cannon will attack.
 ///RELOAD -> After attacking, the cannon will go back to IDLE.
 ///ATTACK -> In this state the cannon is launching missiles.</remarks>
public class MissileCannon : MonoBehaviour {
    public enum MissileCannonState {
        SPAWNED,
        IDLE,
        ATTACK,
        RELOAD
    };

    public MissileCannonState state = MissileCannonState.IDLE;

    public int missileCount = 0;

    public AudioClip[] launchClips;

    public GameObject missilePrefab;

    private Color idleLightColor = Color.green;
    private Color attackLightColor = Color.red;
    private Color reloadLightColor = Color.yellow;

    public float reloadTime = 0;

    float stateTime = 0;

    ParticleSystem flashingLight;

    Transform barrel, missileSpawnPoint1, missileSpawnPoint2;

    public bool randomizeAngle;

    public float maxDelay = 10f;
    public float minDelay = 1f;

    float lastMotorUpdateTime;

    private AudioSource audioSource;

    void Start() {
        barrel = transform.Find("Barrel");
        flashingLight = transform.Find("Barrel/Light").GetComponent<ParticleSystem>();
        missileSpawnPoint1 = transform.Find("Barrel/MissileSpawnPoint1");
        missileSpawnPoint2 = transform.Find("Barrel/MissileSpawnPoint2");

        // Spawned must run after the lookups because it sets the light colour.
        Spawned();

        audioSource = GetComponent<AudioSource>();

        if (randomizeAngle) {
            // This is needed so we don't get a jump in physics when the object is created
            barrel.GetComponent<HingeJoint2D>().useMotor = false;

            StartCoroutine(StartDelay(Random.Range(minDelay, maxDelay)));
        } else {
            Idle();
        }
    }

    float lastAngleValue;

    float delay;

    IEnumerator StartDelay(float seconds) {
        delay = seconds;
        yield return new WaitForSeconds(seconds);

        barrel.GetComponent<HingeJoint2D>().useMotor = true;

        // Zero delay: the cannon enters RELOAD on the next frame and, after reloadTime, becomes
        // IDLE, so a randomized cannon only attacks after delay plus reload.
        StartCoroutine(Reload(0.0f));
        yield return null;
    }

    void OnTriggerStay2D(Collider2D coll) {
        if (!LevelConfig.IsRunning()) {
            return;
        }

        // Only an IDLE cannon attacks, so a player staying in the trigger cannot restart an attack
        // during ATTACK or RELOAD.
        if (coll.transform.CompareTag(Constants.TAG_PLAYER) && state == MissileCannonState.IDLE) {
            Attack();
        }
    }

    public void Spawned() {
        stateTime = 0;
        state     = MissileCannonState.SPAWNED;

        flashingLight.startColor = idleLightColor;
    }

    public void Idle() {
        stateTime = 0;
        state     = MissileCannonState.IDLE;

        flashingLight.startColor = idleLightColor;
    }

    public void Attack() {
        stateTime = 0;
        state     = MissileCannonState.ATTACK;

        flashingLight.startColor = attackLightColor;

        bool spawnPointSwitch = false;
        // Missiles alternate spawn points starting with point 1 and leave 0.6 s apart; with
        // missileCount 3 they fire at 0, 0.6 and 1.2 s.
        for (int i = 0; i < missileCount; i++) {
            spawnPointSwitch = !spawnPointSwitch;
            Transform missileSpawnPoint;
            if (spawnPointSwitch) {
                missileSpawnPoint = missileSpawnPoint1;
            } else {
                missileSpawnPoint = missileSpawnPoint2;
            }

            StartCoroutine(ShootMissile(missileSpawnPoint, i * 0.6f));
        }

        // Reload begins 1.5 s after the last slot; 3 missiles give 3 * 0.6 + 1.5 = 3.3 s. Zero
        // missiles still reload after 1.5 s.
        StartCoroutine(Reload(missileCount * 0.6f + 1.5f));
    }

    void FixedUpdate() {
        if (!LevelConfig.IsRunning()) {
            return;
        }

        // A SPAWNED cannon neither advances stateTime nor swings its barrel until StartDelay
        // finishes.
        if(state == MissileCannonState.SPAWNED) return;

        stateTime += Time.deltaTime;

        if (state == MissileCannonState.RELOAD && stateTime > reloadTime) {
            Idle();
        }

        HingeJoint2D barrelJoint = barrel.GetComponent<HingeJoint2D>();

        //If the cannon has had the same angle for more than 2 seconds it will start rotating towards the other angle.
        if (Time.timeSinceLevelLoad - delay - lastMotorUpdateTime > 2) {
            delay                 = 0;
            float angleValue = barrelJoint.jointAngle;
            if (barrelJoint.limitState == JointLimitState2D.UpperLimit ||
                barrelJoint.limitState == JointLimitState2D.LowerLimit) {
                ReverseMotor(barrelJoint);
            } else if (Mathf.Abs(lastAngleValue - angleValue) < 0.1f) {
                ReverseMotor(barrelJoint);
            }
        }

        lastAngleValue = barrelJoint.jointAngle;
    }

    private void ReverseMotor(HingeJoint2D barrelJoint) {
        lastMotorUpdateTime           = Time.timeSinceLevelLoad;
        JointMotor2D motor            = barrelJoint.motor;
        // The sign of motorSpeed is flipped to send the barrel the other way; the struct must be
        // written back for the change to apply.
        motor.motorSpeed              = -barrelJoint.motor.motorSpeed;
        barrelJoint.motor = motor;
    }

    public IEnumerator Reload(float delay) {
        yield return new WaitForSeconds(delay);

        flashingLight.startColor = reloadLightColor;

        stateTime = 0;
        state     = MissileCannonState.RELOAD;

        if (randomizeAngle) {
            // Randomized cannons draw a new 1 to 3 s reload each time; others keep the inspector
            // value.
            reloadTime = Random.Range(1f, 3f);
        }
        yield return null;
    }

    IEnumerator ShootMissile(Transform spawnPoint, float delay) {
        yield return new WaitForSeconds(delay);

        audioSource.PlayOneShot(Utils.GetRandom(launchClips));

        GameObject missile = Instantiate(missilePrefab, spawnPoint.position, Quaternion.identity);
        missile.transform.rotation = barrel.transform.rotation;

        // A negative x scale mirrors the cannon, so the missile is turned 180 degrees about Y to
        // face the mirrored barrel direction.
        if(transform.lossyScale.x < 0) {
            missile.transform.Rotate(Vector3.up, 180);
        }

        yield return null;
    }

    private void OnDisable() {
        //Disables motor and its attractive force towards its angle target
        HingeJoint2D barrelJoint = barrel.GetComponent<HingeJoint2D>();
        barrelJoint.useMotor     = false;

        flashingLight.Stop();
    }
}
