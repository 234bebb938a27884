using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using UnityEngine;

/// <summary>
/// The player's profile, kept in playerstate.xml under Application.persistentDataPath: coins, owned
/// choppas with their upgrades, the selection, held missions, unlocked levels, high scores, rank,
/// cooldowns and flags. Its fields are written with DataContractSerializer, which keeps the fields
/// of the [Serializable] Choppa and Mission classes; properties are never read.
///
/// Rules: a saved person pays the stage number in coins and a completed mission its RewardCoins,
/// both doubled while the selected choppa has CoinDoubler. Each saved person adds 1 awesomeness and
/// each completed mission 5. Rank r is reached at 5*r*(r+1) awesomeness: 0, 10, 30, 60, 100, ...
/// </summary>
[Serializable]
public class GlobalPlayerState
{
    private const string FILE_NAME = "playerstate.xml";

    /// <summary>
    /// Upgrade limits, the same as SelectChoppa's.
    /// </summary>
    public const int MAX_POWER = 5;
    public const int MAX_ARMOR = 5;
    public const int MAX_LADDER = 5;

    public const int BASE_DESERT_COST = 500;
    public const int DISCOUNTED_DESERT_COST = 250;

    private const int AWESOMENESS_PER_SAVE = 1;
    private const int AWESOMENESS_PER_MISSION = 5;

    /// <summary>
    /// One of each choppa, in the order the select screen shows them.
    /// </summary>
    public static readonly Choppa[] ALL_CHOPPAS =
    {
        new StarterChoppa(),
        new BasicChoppa(),
        new ImaginaryChoppa(),
        new SteamChoppa(),
        new OriginalChoppa(),
        new BalloonChoppa(),
        new RudimentaryChoppa(),
        new MilitaryChoppa(),
        new RedCamoMilitaryChoppa(),
        new CargoChoppa(),
        new CargoDesertChoppa(),
        new UfoChoppa(),
        new FullUfoChoppa(),
        new VacuumChoppa(),
        new SantaSledChoppa(),
        new GoldenBoyChoppa()
    };

    private static GlobalPlayerState instance;

    public int coins;
    public int awesomeness;

    public bool isFirstTimeGameServicesAuthentication;
    public bool isGDPRConsentGiven;
    public bool isVirtualJoystickDialogShown;

    internal TimerData timerData;

    private List<Choppa> choppas;
    private Choppa selectedChoppa;
    private List<Mission> missions;
    private string lastMissionType;
    private List<LevelConfig.Level> unlockedLevels;
    private Dictionary<LevelConfig.Level, int> highScores;
    private int desertCost;
    private float bestTime;
    private bool hasPassedTutorial;
    private bool isSoundMuted;

    /// <summary>
    /// The folder this profile was loaded from.
    /// </summary>
    [NonSerialized]
    private string folder;

    /// <summary>
    /// A new profile: the default choppa owned and selected, the oil rig and survival open, the
    /// desert at its base cost.
    /// </summary>
    private GlobalPlayerState()
    {
        Choppa defaultChoppa = (Choppa) Activator.CreateInstance(Array.Find(ALL_CHOPPAS, c => c.DefaultChoice).GetType());
        choppas = new List<Choppa> { defaultChoppa };
        selectedChoppa = defaultChoppa;
        missions = new List<Mission>();
        unlockedLevels = new List<LevelConfig.Level> { LevelConfig.Level.OIL_RIG, LevelConfig.Level.SURVIVAL };
        highScores = new Dictionary<LevelConfig.Level, int>();
        desertCost = BASE_DESERT_COST;
        isFirstTimeGameServicesAuthentication = true;
        timerData = new TimerData();
    }

    /// <summary>
    /// Loads the profile on first use, and again whenever Application.persistentDataPath names
    /// another folder. With no saved file there, a new profile starts.
    /// </summary>
    public static GlobalPlayerState Instance
    {
        get
        {
            if (instance == null || instance.folder != Application.persistentDataPath)
            {
                instance = Load(Application.persistentDataPath);
            }
            return instance;
        }
    }

    private static GlobalPlayerState Load(string folder)
    {
        GlobalPlayerState state;
        string path = Path.Combine(folder, FILE_NAME);
        if (File.Exists(path))
        {
            using (FileStream stream = File.OpenRead(path))
            {
                state = (GlobalPlayerState) CreateSerializer().ReadObject(stream);
            }
        }
        else
        {
            state = new GlobalPlayerState();
        }
        state.folder = folder;
        return state;
    }

    public static void Save()
    {
        GlobalPlayerState state = Instance;
        Directory.CreateDirectory(state.folder);
        using (FileStream stream = File.Create(Path.Combine(state.folder, FILE_NAME)))
        {
            CreateSerializer().WriteObject(stream, state);
        }
    }

    /// <summary>
    /// Any Choppa or Mission class may sit in the lists. Object references are kept, so the
    /// selected choppa stays the same object as its entry in Choppas.
    /// </summary>
    private static DataContractSerializer CreateSerializer()
    {
        Type[] knownTypes = typeof(GlobalPlayerState).Assembly.GetTypes()
            .Where(t => !t.IsAbstract && (typeof(Choppa).IsAssignableFrom(t) || typeof(Mission).IsAssignableFrom(t)))
            .ToArray();
        return new DataContractSerializer(typeof(GlobalPlayerState), new DataContractSerializerSettings
        {
            KnownTypes = knownTypes,
            PreserveObjectReferences = true
        });
    }

    public Choppa SelectedChoppa
    {
        get { return selectedChoppa; }
        set { selectedChoppa = value; }
    }

    public List<Choppa> Choppas
    {
        get { return choppas; }
    }

    public List<Mission> Missions
    {
        get { return missions; }
    }

    /// <summary>
    /// The type of the last completed mission, kept by name.
    /// </summary>
    public Type LastMissionType
    {
        get { return lastMissionType == null ? null : typeof(GlobalPlayerState).Assembly.GetType(lastMissionType); }
        set { lastMissionType = value == null ? null : value.FullName; }
    }

    public int DesertCost
    {
        get { return desertCost; }
        set { desertCost = value; }
    }

    /// <summary>
    /// The best survival time in seconds, recorded by the survival level.
    /// </summary>
    public float BestTime
    {
        get { return bestTime; }
        set { bestTime = value; }
    }

    public bool HasPassedTutorial
    {
        get { return hasPassedTutorial; }
    }

    /// <summary>
    /// The mute flag of older versions; the splash screen turns it into volume settings.
    /// </summary>
    public bool IsSoundMuted
    {
        get { return isSoundMuted; }
        set { isSoundMuted = value; }
    }

    /// <summary>
    /// The levels owned; callers add to this list.
    /// </summary>
    public List<LevelConfig.Level> GetUnlockedLevels()
    {
        return unlockedLevels;
    }

    public void GiveCoins(int amount)
    {
        coins += amount;
        StatsUtil.AddInt(StatsUtil.Stat.COINS, amount);
    }

    public void SpendCoins(int amount)
    {
        coins -= amount;
        StatsUtil.AddInt(StatsUtil.Stat.COINS_SPENT, amount);
    }

    /// <summary>
    /// Pays coins earned in flight, doubled while the selected choppa has CoinDoubler, and returns
    /// the amount paid.
    /// </summary>
    private int EarnCoins(int amount)
    {
        if (selectedChoppa != null && selectedChoppa.CoinDoubler)
        {
            amount *= 2;
        }
        GiveCoins(amount);
        return amount;
    }

    /// <summary>
    /// One person saved on the given stage: returns the coins paid for it.
    /// </summary>
    public int SavePerson(int stage)
    {
        awesomeness += AWESOMENESS_PER_SAVE;
        StatsUtil.AddInt(StatsUtil.Stat.SAVES);
        return EarnCoins(stage);
    }

    /// <summary>
    /// Pays the mission's reward and returns the coins paid.
    /// </summary>
    public int OnMissionComplete(Mission mission)
    {
        awesomeness += AWESOMENESS_PER_MISSION;
        StatsUtil.AddInt(StatsUtil.Stat.MISSIONS_COMPLETED);
        return EarnCoins(mission.RewardCoins);
    }

    /// <summary>
    /// Records a passed stage; true if it beats the level's high score.
    /// </summary>
    public bool OnFinishLevel(LevelConfig.Level level, int levelNumber)
    {
        if (levelNumber <= GetHighScore(level))
        {
            return false;
        }
        highScores[level] = levelNumber;
        return true;
    }

    /// <summary>
    /// The highest stage passed on the level, 0 if none.
    /// </summary>
    public int GetHighScore(LevelConfig.Level level)
    {
        int highScore;
        highScores.TryGetValue(level, out highScore);
        return highScore;
    }

    public void OnFinishTutorial()
    {
        hasPassedTutorial = true;
    }

    /// <summary>
    /// The awesomeness at which the rank is reached.
    /// </summary>
    public static int GetRankMaxAwesomeness(int rank)
    {
        return 5 * rank * (rank + 1);
    }

    public int GetCurrentRank()
    {
        int rank = 0;
        while (awesomeness >= GetRankMaxAwesomeness(rank + 1))
        {
            rank++;
        }
        return rank;
    }

    /// <summary>
    /// How far the player is from the current rank to the next, 0 to 1.
    /// </summary>
    public float GetRankProgress()
    {
        int rank = GetCurrentRank();
        int rankStart = GetRankMaxAwesomeness(rank);
        return (awesomeness - rankStart) / (float) (GetRankMaxAwesomeness(rank + 1) - rankStart);
    }
}
