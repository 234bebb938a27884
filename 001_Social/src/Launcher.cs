/*
 * Runs a grenade launcher as a per-frame state machine. Once the level runs, it goes from RELOAD
 * to ATTACKING after reloadDelay, then to ATTACK after attackDelay, fires one projectile and
 * returns to RELOAD. One shared timer measures each wait, and the particle light's start colour
 * follows the state. An explosion moves it to DEAD, which ends the cycle.
 */
using System;
using CydeVik.Logging;
using UnityEngine;

[ExecuteInEditMode]
public class Launcher : MonoBehaviour
{

    public enum GrenadeLauncherState : int
    {
        IDLE,
        RELOAD,
        ATTACKING,
        ATTACK,
        DEAD
    }

    public Transform launcher;
    public Transform direction;
    public GameObject projectile;
    public float force;
    public float reloadDelay;
    public float attackDelay;
    public AudioClip[] launchSounds;
    public GrenadeLauncherState state;

    public GameObject smokePrefab;
    public AudioSource brokenAudioSource;

    public GameObject light;

    Vector3 dir;
    float timer;
    AudioSource audioSource;
    ParticleSystem flashingLight;

    private Color idleLightColor = Color.green;
    private Color attackLightColor = Color.red;
    private Color reloadLightColor = Color.yellow;


    private void Start()
    {
        audioSource = this.GetComponent<AudioSource>();
        flashingLight = light.GetComponent<ParticleSystem>();

        Idle();
    }

    public void Update()
    {

        // Any live state other than the attack states is forced to RELOAD every frame. The timer
        // is not touched here, so re-entering RELOAD does not restart its wait.
        if (LevelConfig.IsRunning() && state != GrenadeLauncherState.DEAD && state != GrenadeLauncherState.ATTACK && state != GrenadeLauncherState.ATTACKING)
        {
            Reload();
        }

        // The timer also advances while IDLE, so time spent before the level starts counts toward
        // the first reload wait.
        timer += Time.deltaTime;

        if (state == GrenadeLauncherState.RELOAD && timer > reloadDelay)
        {
            timer = .0f;
            Attacking();
        }

        if (state == GrenadeLauncherState.ATTACKING && timer > attackDelay)
        {
            timer = .0f;
            Attack();
        }

        if (state == GrenadeLauncherState.ATTACK)
        {

            // The shot flies from the direction point through the launcher and beyond. For
            // example, a launcher at (0,0) and a direction at (-1,0) give dir (1,0).
            dir = launcher.position - direction.position;
            dir.Normalize();

            GameObject shot = Instantiate(projectile, launcher.transform.position, Quaternion.FromToRotation(launcher.transform.position, dir));
            shot.GetComponent<Rigidbody2D>().AddForce(dir * force, ForceMode2D.Impulse);

            if (audioSource)
            {
                audioSource.PlayOneShot(launchSounds.GetRandom());
            }

            timer = 0;

            Reload();
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.DrawRay(launcher.transform.position, dir);
    }

    public void SetDirection(Vector3 pos)
    {
        direction.position = pos;
        // Runs one extra state step right away, which adds another deltaTime to the timer and
        // fires at once if the state is ATTACK.
        Update();
    }

    public void Idle()
    {
        state = GrenadeLauncherState.IDLE;
        flashingLight.startColor = idleLightColor;
    }

    public void Reload()
    {
        state = GrenadeLauncherState.RELOAD;
        flashingLight.startColor = reloadLightColor;
    }

    public void Attack()
    {
        state = GrenadeLauncherState.ATTACK;
    }

    public void Attacking()
    {
        state = GrenadeLauncherState.ATTACKING;
        flashingLight.startColor = attackLightColor;
    }

    public void Dead()
    {
        state = GrenadeLauncherState.DEAD;
        flashingLight.enableEmission = false;
    }

    public void DestroyLauncher()
    {
        // This guard makes repeated explosions spawn smoke and play the broken sound only once.
        if (state == GrenadeLauncherState.DEAD)
        {
            return;
        }

        Log.Debug("DestroyLauncher");
        Dead();
        GameObject smoke = Instantiate(smokePrefab, transform.position, transform.rotation);
        smoke.transform.parent = transform;

        brokenAudioSource.Play();
    }

    public void ApplyExplosionEffect()
    {
        DestroyLauncher();
    }
}
