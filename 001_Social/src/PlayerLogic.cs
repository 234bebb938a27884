using UnityEngine;

/// <summary>
/// The player's chopper. Sits on the chopper root, above the "Player"-tagged colliders, next to the
/// ControlScheme it drives: the scheme reads the input each frame while the level runs and pushes
/// the body each physics step. Keeps the hit points, hands a death over to the LevelConfig and
/// pays the coins earned in flight.
///
/// Rules: the chopper has 1 + the selected choppa's Armor hit points. An explosion, a sawblade or a
/// collision faster than chopperDamageVelocity costs one, and the last one kills. An EMP stalls an
/// EMP-vulnerable choppa for empStallTime. A full turn of the body, either way, is a somersault. A
/// loot crate pays lootCrateCoins times its multiplier and a hard route hardRouteCoins, both
/// doubled while the selected choppa has CoinDoubler.
/// </summary>
public class PlayerLogic : MonoBehaviour
{
    /// <summary>
    /// MOVING thrusts toward the input, HOVERING holds the chopper up, STALLING and DEAD leave it to
    /// gravity.
    /// </summary>
    public enum PlayerState
    {
        HOVERING,
        MOVING,
        STALLING,
        DEAD
    }

    public PlayerState state = PlayerState.HOVERING;

    /// <summary>
    /// Collisions faster than this, in relative speed, damage the chopper.
    /// </summary>
    public float chopperDamageVelocity = 5f;

    /// <summary>
    /// When above zero, the stats bars show this instead of chopperDamageVelocity.
    /// </summary>
    public float visualDamageVelocity = 0f;

    public int baseHitPoints = 1;
    public float empStallTime = 1f;
    public int lootCrateCoins = 5;
    public int hardRouteCoins = 10;

    private Rigidbody2D rigidBody;
    private ControlScheme controlScheme;
    private bool dead;
    private bool inControl;
    private int hitPoints;
    private float stallTime;
    private float lastAngle;
    private float turnedAngle;

    public Rigidbody2D RigidBody
    {
        get { return rigidBody; }
    }

    void Awake()
    {
        rigidBody = GetComponent<Rigidbody2D>();
        controlScheme = GetComponent<ControlScheme>();
    }

    void Start()
    {
        hitPoints = baseHitPoints + GlobalPlayerState.Instance.SelectedChoppa.Armor;
        lastAngle = transform.eulerAngles.z;
        controlScheme.OnStart();
    }

    void Update()
    {
        // Input counts only while the level runs; before, after and outside a level the chopper
        // hovers.
        inControl = !dead && LevelConfig.IsRunning() && controlScheme.ReadControls();
    }

    void FixedUpdate()
    {
        if (dead)
        {
            return;
        }

        if (stallTime > 0)
        {
            stallTime -= Time.deltaTime;
            state = PlayerState.STALLING;
        }
        else if (inControl)
        {
            state = PlayerState.MOVING;
        }
        else
        {
            state = PlayerState.HOVERING;
        }

        controlScheme.MovePlayer();
        TrackSomersault();
    }

    /// <summary>
    /// Adds up the turn since the last step; every 360 degrees in one direction is a somersault,
    /// while rocking back and forth cancels out.
    /// </summary>
    private void TrackSomersault()
    {
        float angle = transform.eulerAngles.z;
        turnedAngle += Mathf.DeltaAngle(lastAngle, angle);
        lastAngle = angle;

        if (Mathf.Abs(turnedAngle) >= 360f)
        {
            turnedAngle -= Mathf.Sign(turnedAngle) * 360f;
            MissionManager.Event(new MissionEvent(MissionEventType.SOMERSAULT));
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.relativeVelocity.magnitude > chopperDamageVelocity)
        {
            LoseHitPoint();
        }
    }

    public bool IsDead()
    {
        return dead;
    }

    /// <summary>
    /// An explosion's hit. Surviving it counts as surviving a missile hit.
    /// </summary>
    public void TakeDamage()
    {
        if (dead)
        {
            return;
        }

        LoseHitPoint();

        if (!dead)
        {
            MissionManager.Event(new MissionEvent(MissionEventType.SURVIVE_MISSILE_HIT));
        }
    }

    private void LoseHitPoint()
    {
        if (dead)
        {
            return;
        }

        hitPoints--;
        if (hitPoints <= 0)
        {
            Die();
        }
    }

    /// <summary>
    /// Stops the engine for good and hands over to the level: in the tutorial it restarts, otherwise
    /// the level offers a continue or ends the run.
    /// </summary>
    public void Die()
    {
        if (dead)
        {
            return;
        }

        dead = true;
        state = PlayerState.DEAD;
        StatsUtil.AddInt(StatsUtil.Stat.DEATHS);

        LevelConfig levelConfig = FindObjectOfType<LevelConfig>();
        if (levelConfig == null)
        {
            return;
        }

        // The coroutine runs on the level, since a continue destroys this chopper.
        if (FindObjectOfType<TutorialScene>())
        {
            levelConfig.StartCoroutine(levelConfig.DieTutorial());
        }
        else
        {
            levelConfig.StartCoroutine(levelConfig.Continue());
        }
    }

    /// <summary>
    /// Returns the coins paid for the crate.
    /// </summary>
    public int CollectLootCrate(LootCrate.LootType type)
    {
        int multiplier = 1;
        if (type == LootCrate.LootType.X2)
        {
            multiplier = 2;
        }
        else if (type == LootCrate.LootType.X3)
        {
            multiplier = 3;
        }

        StatsUtil.AddInt(StatsUtil.Stat.LOOT_CRATES);
        MissionManager.Event(new MissionEvent(MissionEventType.COLLECT_CRATE));
        return EarnCoins(lootCrateCoins * multiplier);
    }

    /// <summary>
    /// Returns the bonus coins paid for the hard route.
    /// </summary>
    public int OnTraverseHardRoute()
    {
        MissionManager.Event(new MissionEvent(MissionEventType.TRAVERSE_HARD_ROUTE));
        return EarnCoins(hardRouteCoins);
    }

    private int EarnCoins(int amount)
    {
        if (GlobalPlayerState.Instance.SelectedChoppa.CoinDoubler)
        {
            amount *= 2;
        }
        GlobalPlayerState.Instance.GiveCoins(amount);
        return amount;
    }

    /// <summary>
    /// Sent by an EMP cannon every physics step while it hits; each one restarts the stall.
    /// </summary>
    public void ApplyEmpEffect()
    {
        if (!dead && GlobalPlayerState.Instance.SelectedChoppa.EMPVulnerable)
        {
            stallTime = empStallTime;
        }
    }

    public void ApplySawbladeEffect()
    {
        LoseHitPoint();
    }
}
