/*
 * Runs one rescue stage. Awake loads obstacle and platform prefabs from numbered Resources
 * folders, one folder per tier, and Start asks LevelGenerator for a row of layout characters and
 * builds that row of prefabs left to right along the x axis. A single LevelState field drives the
 * rest: Update moves STARTING_UP to RUNNING once the camera drive ends, saving the last person
 * starts Finish, and the Continue, Die, pause and restart paths each set their own state. Static
 * fields such as levelNumber and isHighScore outlive the scene reload, so Finish raises the stage
 * and reloads the same scene to build the next one. Subclasses supply the asset path, spawn
 * rotation and leaderboard id, and may adjust spawn positions.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;
using CydeVik.Logging;

using SmartLocalization;
using Logger = CydeVik.Logging.Log;

/// <summary>
/// Abstract base for each concrete level; the subclass decides where prefabs come from and how
/// spawned objects are placed and tilted.
/// </summary>
public abstract class LevelConfig : MonoBehaviour
{
    /// <summary>
    /// Overwritten by every Awake, so after a scene reload it points at the new object; IsRunning
    /// reads it statically and reports false while it is null.
    /// </summary>
    public static LevelConfig instance;

    public enum Level
    {
        OIL_RIG,
        DESERT,
        SURVIVAL
    }

    public enum LevelState
    {
        INITIALIZING,
        STARTING_UP,
        RUNNING,
        PAUSED,
        CONTINUE,
        FINISHED,
        DEAD,
        RESTARTING
    }

    /// <summary>
    /// GetLevelName indexes this map directly, so a Level value with no entry here throws
    /// KeyNotFoundException.
    /// </summary>
    private static Dictionary<Level, string> levelNames = new Dictionary<Level, string>
    {
        { Level.OIL_RIG, "Oil Rig" },
        { Level.DESERT, "Desert" },
        { Level.SURVIVAL, "Survival" }
    };

    public Level level;
    public AudioClip[] passLevelClips;

    /// <summary>
    /// Each item in this list contains a list of obstacle prefabs, grouped by their difficulty.
    /// </summary>
    protected List<ModuleList> blockerModules;
    /// <summary>
    /// Platform prefabs that carry people, one list per tier, loaded from the "Platforms/"
    /// subfolders; GenerateLevel picks a tier between minPlatform and maxPlatform.
    /// </summary>
    private List<ModuleList> rescueeModules;

    public Text helpText;

    /// <summary>
    /// The prefab specifying the level boundary.
    /// </summary>
    public GameObject levelBoundaryPrefab;

    /// <summary>
    /// Each indidivual platform configuration is represented by a string containing these characters:
    /// S: spawn - the point where the player and the raft will spawn
    /// P: platform containing one or more persons
    /// 0, 1, 2, ... : obstacles (numbers indicate difficulty, lowest being the easiest)
    /// </summary>
    private List<GameObject> spawnedObstacles = new List<GameObject>();

    /// <summary>
    /// One-based stage counter. It is static so it survives Application.LoadLevel. Finish raises
    /// it, StartOver resets it to 1, and most difficulty formulas in GenerateLevel scale with it.
    /// </summary>
    public static int levelNumber = 1;
    /// <summary>
    /// Layout characters from the most recent GenerateLevel call; static, so it is replaced on each
    /// build.
    /// </summary>
    public static char[] levelData;

    /// <summary>
    /// Span given to the spawn module and to any prefab without a Blocker component; also used to
    /// estimate the starting x offset.
    /// </summary>
    private float defaultModuleWidth = 10;

    public bool generateLevel = true;

    public static bool usingContinue = false;

    /// <summary>
    /// Seconds left before Update clears the help text.
    /// </summary>
    private float helpTextDuration;

    private MenuManager menuManager;
    private AdManager adManager;
    protected MissionManager missionManager;

    /// <summary>
    /// Stored when the 'S' module is built so DoContinue can put a fresh raft back on the same
    /// spot.
    /// </summary>
    private Vector3 playerPosition;
    private Vector3 raftPosition;

    /// <summary>
    /// Taken from the spawned chopper; DoContinue asks it for a new player.
    /// </summary>
    protected PlayerSpawn playerSpawn;

    /// <summary>
    /// Set in StartUp to levelNumber, raised to at least MIN_COINS_PER_CONTINUE: stage 3 costs 5
    /// coins, stage 12 costs 12.
    /// </summary>
    public int coinsPerContinue;
    private readonly int MIN_COINS_PER_CONTINUE = 5;

    /// <summary>
    /// Assigned only when generateLevel is true; Update needs it non-null to move from STARTING_UP
    /// to RUNNING.
    /// </summary>
    protected FollowPlayer followPlayer;

    public GameObject tutorialHelperAfterTutorial;

    /// <summary>
    /// Set by Finish from the result of OnFinishLevel and read by Die when it shows the finished
    /// menu.
    /// </summary>
    public static bool isHighScore = false;

    // when we run through the editor, all platforms will only be the very first obstacle which is usually the
    // shortest platform, thus actually not strangely allowing the player to actually play through
    // that's why we introduce a few ways to override this behavior
    public GameObject[] overrideObstacles;
    /// <summary>
    /// Round-robin position in overrideObstacles; it wraps to 0 when it passes the end.
    /// </summary>
    private int overrideIndex = 0;

    /// <summary>
    /// Prefix for Resources paths; "Blockers/" or "Platforms/" plus a tier number is appended to it
    /// directly, so it needs its own trailing separator.
    /// </summary>
    protected abstract string GetAssetPath();

    /// <summary>
    /// Only the z Euler angle of the result is used, and it is applied negated to the raft and to
    /// each obstacle.
    /// </summary>
    protected abstract Quaternion GetSpawnRotation(Vector3 originalPlayerPosition);

    protected abstract string GetLeaderboardId();

    /// <summary>
    /// With these defaults, nRescuees is levelNumber / 15 + 1 capped at 2: stages 1 to 14 get 1
    /// rescuee, stage 15 and later get 2.
    /// </summary>
    public int maxRescuees = 2;
    public int increaseRescueesLevel = 15;

    /// <summary>
    /// minLen = min(levelNumber + minLengthBase, minLength) and maxLen likewise: stage 1 gives 2 to
    /// 3 obstacles, stage 4 gives 5 to 5.
    /// </summary>
    public int minLengthBase = 1;
    public int minLength = 5;
    public int maxLengthBase = 2;
    public int maxLength = 5;

    /// <summary>
    /// Divisors for obstacle tiers: at stage 7 the minimum tier is 7/10 = 0 and the maximum is 7/3
    /// = 2, each capped at the highest loaded tier.
    /// </summary>
    public float minObstacleDifficultyRatio = 10;
    public float maxObstacleDifficultyRatio = 3;

    public float chopperMinY = 3.5f;

    /// <summary>
    /// A random gap in this range is added both before and after every module, so two gaps separate
    /// neighbouring modules.
    /// </summary>
    public float maxWideness;
    public float minWideness;

    /// <summary>
    /// Grows by Time.deltaTime only while RUNNING; that value is scaled, so it also stops while
    /// timeScale is 0.
    /// </summary>
    public float stopwatchTimer = 0;

    public LevelState levelState = LevelState.INITIALIZING;
    public GameObject chopper;
    public GameObject raft;

    /// <summary>
    /// TogglePause restores this state when leaving PAUSED.
    /// </summary>
    private LevelState stateBeforePause;

    /// <summary>
    /// Name of the current level.
    /// </summary>
    /// <returns></returns>
    public string GetLevelName()
    {
        return levelNames[level];
    }

    /// <summary>
    /// Checks if the current level is currently running.
    /// </summary>
    /// <returns>True, if the current level is running.</returns>
    public static bool IsRunning()
    {
        if (instance == null || instance.levelState != LevelState.RUNNING)
        {
            return false;
        }
        return true;
    }

    public int CurrentScore { get; set; }

    /// <summary>
    /// Number of stages completed; assigning to it has no effect.
    /// </summary>
    public int CurrentStage { get { return levelNumber - 1; } set { } }

    public string CurrentTime
    {
        get { return GetFormatedTime(stopwatchTimer); }
    }

    public string BestTime
    {
        get { return GetFormatedTime(GlobalPlayerState.Instance.BestTime); }
    }

    /// <summary>
    /// Formats seconds as mm:ss:mmm. For 75.4567: rounded to 75457 ms, seconds = 75.457, secs = 15,
    /// mins = 1, fraction = 0.457, msecs = 457, giving "01:15:457". Minutes are not wrapped, so 75
    /// minutes prints as 75.
    /// </summary>
    public static string GetFormatedTime(float time)
    {
        int roundedToMilliSecs = Mathf.RoundToInt(time * 1000f);
        float seconds = roundedToMilliSecs / 1000f;
        int secs = (int)seconds % 60;
        int mins = (int)seconds / 60;

        int totalSecs = secs + mins * 60;
        float fraction = (float)Math.Round(seconds - totalSecs, 4, MidpointRounding.AwayFromZero);     // Don't judge me for this, I hate Decimal :-)
        // Multiplying in decimal lets the truncating cast come out at 457 rather than at a float
        // product just below it.
        int msecs = (int)System.Decimal.Multiply((decimal)fraction, 1000);

        return String.Format("{0:00}:{1:00}:{2:000}", mins, secs, msecs);
    }

    public int HighScore
    {
        get { return GlobalPlayerState.Instance.GetHighScore(level); }
    }

    /// <summary>
    /// Called when a person is saved. It counts the people still tagged in the scene, lets
    /// GlobalPlayerState record the save for the current stage and returns its result, and ends the
    /// stage when nobody is left.
    /// </summary>
    internal int OnSave(Human human)
    {
        if (missionManager != null)
        {
            missionManager.LaunchEvent(new MissionEvent(MissionEventType.PERSON_SAVE));
        }

        GameObject[] people = GameObject.FindGameObjectsWithTag(Constants.TAG_PEOPLE);
        SetRemainingPeople(people.Length);

        // using global variable for increasing levels instead of
        // instance because scene reloads without the instance being overwritten
        int stage = levelNumber;
        stage = GlobalPlayerState.Instance.SavePerson(stage);
        if (people.Length < 1)
        {
            // The tutorial scene gets its own ending, which does not raise levelNumber or reload.
            if (FindObjectOfType<TutorialScene>())
            {
                StartCoroutine(FinishTutorial());
            }
            else
            {
                StartCoroutine(Finish());
            }
        }
        return stage;
    }

    /// <summary>
    /// A duration of 0 or less leaves the text in place, because Update counts down only positive
    /// durations.
    /// </summary>
    public void ShowHelpText(string text, float duration)
    {
        helpText.text = text;
        helpTextDuration = duration;
    }

    public void SetRemainingPeople(int amount)
    {
    }

    /// <summary>
    /// Must run before Start, because GenerateLevel reads both module lists built here; the string
    /// only lists every loaded prefab as "tier;name" lines for the debug log.
    /// </summary>
    public void Awake()
    {
        instance = this;

        menuManager = FindObjectOfType<MenuManager>();
        adManager = FindObjectOfType<AdManager>();
        missionManager = FindObjectOfType<MissionManager>();

        blockerModules = LoadModules(GetAssetPath() + "Blockers/");
        rescueeModules = LoadModules(GetAssetPath() + "Platforms/");

        string tree = string.Empty;
        for (int i = 0; i < blockerModules.Count; i++)
            for (int j = 0; j < blockerModules[i].list.Count; j++)

                tree += i + ";" + blockerModules[i].list[j].name + "\n";

        for (int i = 0; i < rescueeModules.Count; i++)
            for (int j = 0; j < rescueeModules[i].list.Count; j++)
                tree += i + ";" + rescueeModules[i].list[j].name + "\n";

        Logger.Debug(tree);
    }

    /// <summary>
    /// Loads basePath + "0", then "1", and so on until a folder yields no GameObjects. If folders
    /// 0, 1 and 2 exist, three lists are returned; if folder 1 is empty, folder 2 is never reached.
    /// An empty folder 0 gives an empty list.
    /// </summary>
    private List<ModuleList> LoadModules(string basePath)
    {
        List<ModuleList> moduleLists = new List<ModuleList>();

        int i = 0;
        string path = basePath + i;
        bool end = false;
        while (!end)
        {
            Logger.Debug("Loading assets from " + path);

            ModuleList ml = new ModuleList();
            GameObject[] modules = Resources.LoadAll<GameObject>(basePath + i);

            if (modules.Length > 0)
            {
                Logger.Debug(modules.Length + " assets found");
                ml.list = new List<GameObject>(modules);
                moduleLists.Add(ml);
                i++;
            }

            else
            {
                Logger.Debug("No assets found, discontinuing load");
                end = true;
            }

        }

        return moduleLists;
    }
    /// <summary>
    /// Hook for subclasses, run in Start after language setup and before the level is built.
    /// </summary>
    protected virtual void OnStart()
    {

    }

    /// <summary>
    /// Order matters: the level must exist before the camera is initialised, because the chopper is
    /// spawned during generation. StartUp runs whether or not a level was generated.
    /// </summary>
    void Start()
    {
        LanguageInitializer.Init();



        OnStart();

        if (generateLevel)
        {
            int peopleAmount = GenerateLevel();
            SetRemainingPeople(peopleAmount);

            // initialize camera
            followPlayer = FindObjectOfType<FollowPlayer>();
            followPlayer.InitCamera();
        }
        StartUp();
    }



    /// <summary>
    /// Default leaves positions unchanged; it is applied to the raft, chopper, platforms and
    /// obstacles before they are instantiated.
    /// </summary>
    protected virtual Vector3 GetSpawnPosition(Vector3 x)
    {
        return x;
    }

    /// <summary>
    /// Derives ranges from levelNumber, gets a layout from LevelGenerator, then walks it with a
    /// running x position, placing a boundary, then each module centred in its own span with random
    /// gaps, then a second boundary. Returns the number of 'P' platforms.
    /// </summary>
    protected int GenerateLevel()
    {
        LevelGenerator lvlGenerator = new LevelGenerator();

        int nRescuees = Math.Min((levelNumber / increaseRescueesLevel) + 1, maxRescuees);
        int minDifficulty = Math.Min((int)(levelNumber / minObstacleDifficultyRatio),
                                blockerModules.Count - 1);
        int maxDifficulty = Math.Min((int)(levelNumber / maxObstacleDifficultyRatio),
                                blockerModules.Count - 1);
        int minLen = Math.Min(levelNumber + minLengthBase, minLength);
        int maxLen = Math.Min(levelNumber + maxLengthBase, maxLength);
        // At stage 9: min platform tier is 9/10 = 0 and max is 9/4 = 2, both capped at the last
        // loaded platform tier.
        int minPlatform = Math.Min(levelNumber / 10, rescueeModules.Count - 1);
        int maxPlatform = Math.Min(levelNumber / 4, rescueeModules.Count - 1);

        Logger.Debug("=================================================================================");

        Logger.Debug("Level " + levelNumber);
        Logger.Debug("generating with " + nRescuees + " rescuees");
        Logger.Debug("diff min=" + minDifficulty + " diff max=" + maxDifficulty);
        Logger.Debug("min len=" + minLen + " max len=" + maxLen);
        Logger.Debug("min platform=" + minPlatform + " max platform=" + maxPlatform);
        levelData = lvlGenerator.Generate(
            minLen,     // minimum number of obstacles
            maxLen,     // maximum number of obstacles
            nRescuees,  // number of rescuees
            minDifficulty,     // minimum level of obstacle difficulty
            maxDifficulty); // maximum level of obstacle difficulty

        int people = 0;

        // Integer division happens before the multiply: a 7-character layout starts at -(3 * 10) =
        // -30, roughly centring the row on the origin.
        float pos = -(levelData.Length / 2 * defaultModuleWidth);
        GameObject m = Instantiate(levelBoundaryPrefab);
        float sz = GetModuleSize(m);

        // The left boundary sits an extra 30 units beyond half its own size to the left of the
        // first module.
        m.transform.position = new Vector3(pos - sz / 2 - 30, 0, 0);

        for (int i = 0; i < levelData.Length; i++)
        {
            pos += UnityEngine.Random.Range(minWideness, maxWideness);
            GameObject created = null;
            int assetIndex = -1;

            switch (levelData[i])
            {
                // The spawn module takes defaultModuleWidth, half added before placing the chopper
                // and raft and half after.
                case 'S':
                    pos += defaultModuleWidth / 2.0f;
                    Vector3 chopperPos = new Vector3(pos, 0, 0) + chopper.transform.position;
                    Vector3 raftPos = new Vector3(pos, 0, 0) + raft.transform.position;

                    // The rotation is sampled at the raft's raw position, before GetSpawnPosition
                    // adjusts it.
                    Quaternion rot = GetSpawnRotation(new Vector3(pos, 0, 0) + raft.transform.position);

                    raftPosition = GetSpawnPosition(raftPos);
                    playerPosition = GetSpawnPosition(chopperPos) + GetPlayerSpawnOffset();

                    GameObject c = Instantiate(chopper, playerPosition, Quaternion.identity);
                    playerSpawn = c.GetComponent<PlayerSpawn>();
                    created = Instantiate(raft, raftPosition, Quaternion.identity);
                    created.transform.Rotate(new Vector3(0, 0, -rot.eulerAngles.z));
                    pos += defaultModuleWidth / 2.0f;
                    break;

                case 'P':

                    // Random.Range with ints excludes its upper bound, hence the +1 so maxPlatform
                    // itself can be picked.
                    int platformTier = UnityEngine.Random.Range(minPlatform, maxPlatform + 1);
                    GameObject selectedP = Utils.GetRandom(rescueeModules[platformTier].list.ToArray());

                    // Half the module size is added before placing and half after, so each module
                    // is centred in its span and the next one starts at its far edge.
                    sz = GetModuleSize(selectedP);
                    pos += sz / 2.0f;
                    Vector3 platformPos = GetSpawnPosition(new Vector3(pos, 0, 0) + selectedP.transform.position);
                    created = Instantiate(selectedP, platformPos, Quaternion.identity);
                    assetIndex = platformTier;
                    people++;
                    pos += sz / 2.0f;
                    break;

                case '0':
                case '1':
                case '2':
                    // The digit is used directly as the blockerModules tier; digits not listed
                    // here fall to default and add only the gaps.
                    int numCode = (int)Char.GetNumericValue(levelData[i]);

                    int maxTries = 100; // we limit the number of tries since its possible that we can't find a platform with the selected difficulty
                    GameObject selectedB;
                    // Picks at random until the prefab name is not yet used in this level, for at
                    // most 100 tries; when all tries are used up, the last pick is kept even if it
                    // repeats.
                    do
                    {
                        int obstacleIndex = UnityEngine.Random.Range(0, blockerModules[numCode].list.Capacity);
                        selectedB = blockerModules[numCode].list[obstacleIndex];
                        maxTries--;

                    } while (ExistsAlreadyInLevel(selectedB) && maxTries > 0);


                    if (maxTries <= 0) // give up since we can't find something which does not exist
                    {
                        Logger.Debug("Unable to find an obstacle which didn't exist");
                    }

                    // In the editor, a non-empty override array replaces the random pick in
                    // round-robin order, without the repeat check.
                    if (Application.isEditor && overrideObstacles.Length > 0)
                    {

                        if (overrideIndex > (overrideObstacles.Length - 1))
                        {
                            overrideIndex = 0;
                        }

                        selectedB = overrideObstacles[overrideIndex];
                        overrideIndex++;
                    }


                    sz = GetModuleSize(selectedB);
                    pos += sz / 2.0f;
                    Vector3 obstaclePos = GetSpawnPosition(new Vector3(pos, 0, 0) + selectedB.transform.position);
                    Quaternion rot2 = GetSpawnRotation(new Vector3(pos, 0, 0) + selectedB.transform.position);
                    created = Instantiate(selectedB, obstaclePos, Quaternion.identity);
                    created.transform.Rotate(new Vector3(0, 0, -rot2.eulerAngles.z));
                    pos += sz / 2.0f;
                    // The prefab is recorded rather than the instance, so ExistsAlreadyInLevel
                    // compares prefab names.
                    spawnedObstacles.Add(selectedB);
                    assetIndex = numCode;
                    break;

                default:
                    break;
            }

            // Platforms pass their tier and obstacles their digit as the Blocker difficulty; the
            // spawn raft keeps -1.
            if (created != null)
            {
                Blocker blocker = created.GetComponent<Blocker>();
                if (blocker != null)
                {
                    blocker.SetDifficulty((Blocker.Difficulty)assetIndex);
                }
            }


            pos += UnityEngine.Random.Range(minWideness, maxWideness);
        }

        // The right boundary mirrors the left one: half its size plus 30 beyond the final
        // position.
        m = Instantiate(levelBoundaryPrefab);
        sz = GetModuleSize(m);
        m.transform.position = new Vector3(pos + sz / 2 + 30, 0, 0);

        return people;
    }

    protected virtual Vector3 GetPlayerSpawnOffset()
    {
        return new Vector3(0, 0, 0);
    }



    /// <summary>
    /// Linear scan by name over the prefabs spawned so far; it runs once for every pick attempt.
    /// </summary>
    private bool ExistsAlreadyInLevel(GameObject prefab)
    {
        for (int i = 0; i < this.spawnedObstacles.Count; i++)
        {
            GameObject spawnedObstacle = this.spawnedObstacles[i];
            if (prefab.name == spawnedObstacle.name)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Size comes from Blocker.size when present, otherwise defaultModuleWidth; this also applies
    /// to the boundary prefab.
    /// </summary>
    private float GetModuleSize(GameObject platform)
    {
        Blocker blocker = platform.GetComponent<Blocker>();
        if (blocker != null)
        {
            return blocker.size;
        }
        else
        {
            return defaultModuleWidth;
        }
    }

    /// <summary>
    /// Sets STARTING_UP, which Update holds until the camera drive finishes. It also shows the
    /// stage number for 2 seconds, fixes the continue price and logs a "start" analytics event.
    /// </summary>
    public virtual void StartUp()
    {
        levelState = LevelState.STARTING_UP;
        if (missionManager != null)
        {
            missionManager.LaunchEvent(new MissionEvent(MissionEventType.START_LEVEL));
        }

        ShowHelpText(LanguageManager.Instance.GetTextValue("ui.hud.stage") + " " + levelNumber, 2);

        coinsPerContinue = levelNumber;
        if (coinsPerContinue < MIN_COINS_PER_CONTINUE)
        {
            coinsPerContinue = MIN_COINS_PER_CONTINUE;
        }

        String eventName = "start";
        Dictionary<string, object> dictEventParams = new Dictionary<string, object>();
        dictEventParams.Add("stage", LevelConfig.levelNumber);
        dictEventParams.Add("choppa", GlobalPlayerState.Instance.SelectedChoppa.Name);
        UnityEngine.Analytics.Analytics.CustomEvent(eventName, dictEventParams);
    }

    /// <summary>
    /// Entered from Update once the camera drive is over; starts mission checks and, when an
    /// EveryplayManager is present, recording with stage metadata. On tvOS it opens the tutorial if
    /// the player has not passed it.
    /// </summary>
    public void Run()
    {
        levelState = LevelState.RUNNING;
        missionManager.CheckForMissions();
        EveryplayManager everyplay = FindObjectOfType<EveryplayManager>();
        if (everyplay != null)
        {
            everyplay.SetupMetadata(levelNumber, GlobalPlayerState.Instance.SelectedChoppa);
            everyplay.StartRecording();
        }

        if (Application.platform == RuntimePlatform.tvOS && levelState == LevelState.RUNNING && !GlobalPlayerState.Instance.HasPassedTutorial)
        {
            menuManager.ShowTutorial();
        }
    }

    /// <summary>
    /// Both Pause and Resume go through this toggle, so each relies on being called from the
    /// opposite state; a non-paused state is saved so resuming returns to it, for example FINISHED.
    /// </summary>
    public void TogglePause()
    {
        if (levelState == LevelState.PAUSED)
        {
            levelState = stateBeforePause;
        }
        else
        {
            stateBeforePause = levelState;
            levelState = LevelState.PAUSED;
        }
    }

    /// <summary>
    /// Plays fanfare levelNumber / 5, clamped to the available clips and to at least 0. It stores
    /// tutorial completion, shows the post-tutorial helper and leaves the scene after 5 seconds.
    /// </summary>
    public IEnumerator FinishTutorial()
    {


        int fanfare = Math.Min(passLevelClips.Length - 1, levelNumber / 5);
        if (fanfare < 0)
        {
            fanfare = 0;
        }
        GetComponent<AudioSource>().PlayOneShot(passLevelClips[fanfare]);

        GlobalPlayerState.Instance.OnFinishTutorial();
        GlobalPlayerState.Save();

        TutorialScene tutorialScene = FindObjectOfType<TutorialScene>();
        if (tutorialScene != null)
        {
            tutorialScene.OnTutorialFinished();
        }

        tutorialHelperAfterTutorial.SetActive(true);


        yield return new WaitForSeconds(5.0f);

        if (tutorialScene != null)
        {
            tutorialScene.SkipTutorialTransition();
        }

        yield return null;
    }

    /// <summary>
    /// Ends a stage. The DEAD and CONTINUE check lets a crash already in progress win over a late
    /// final save. Achievements fire at exactly stage 10 or 15 before the counter is raised, and
    /// CurrentScore then equals the stage just completed. The reload comes after 2.5 s plus
    /// Restart's own 2.5 s wait.
    /// </summary>
    public IEnumerator Finish()
    {
        if (levelState == LevelState.DEAD || levelState == LevelState.CONTINUE)
        {
            yield break;
        }

        levelState = LevelState.FINISHED;

        String eventName = "finish";
        Dictionary<string, object> dictEventParams = new Dictionary<string, object>();
        dictEventParams.Add("stage", LevelConfig.levelNumber);
        dictEventParams.Add("choppa", GlobalPlayerState.Instance.SelectedChoppa.Name);
        UnityEngine.Analytics.Analytics.CustomEvent(eventName, dictEventParams);

        int fanfare = Math.Min(passLevelClips.Length - 1, levelNumber / 5);
        GetComponent<AudioSource>().PlayOneShot(passLevelClips[fanfare]);
        if (missionManager != null)
        {
            missionManager.LaunchEvent(new MissionEvent(MissionEventType.PASS_LEVEL));
        }
        menuManager.ShowCompleteMenu();

        isHighScore = GlobalPlayerState.Instance.OnFinishLevel(level, levelNumber);

        if (levelNumber == 10)
        {
            AchievementUtil.TriggerAchievement(AchievementUtil.AchievementEnum.ACE_PILOT);
        }
        else if (levelNumber == 15)
        {
            AchievementUtil.TriggerAchievement(AchievementUtil.AchievementEnum.TOP_GUN);
        }

        levelNumber++;

        CurrentScore = levelNumber - 1;
        yield return new WaitForSeconds(2.5f);
        RestartLevel(2.5f);
        yield return null;
    }

    /// <summary>
    /// Final death: shows the finished menu with the screenshot file written in persistentDataPath,
    /// stops the music, saves player state and counts an interstitial. Reached from Continue when
    /// no continue is possible, or from Update when Escape or Submit is pressed in the continue
    /// menu.
    /// </summary>
    public void Die()
    {
        levelState = LevelState.DEAD;

        if (missionManager != null)
        {
            missionManager.LaunchEvent(new MissionEvent(MissionEventType.PLAYER_DEATH));
        }
        Transform finishedMenu = menuManager.FinishedMenu;
        Texture2D screenshot = new Texture2D(1280, 720);

        byte[] grabbedBytes = File.ReadAllBytes(Application.persistentDataPath + "/screenshot.png");
        // LoadImage resizes the texture to the image, so the 1280x720 size is only an initial
        // value.
        screenshot.LoadImage(grabbedBytes);

        finishedMenu.Find("Dialog/RawImage/Screenshot").GetComponent<RawImage>().texture = screenshot;


        menuManager.ShowFinishedMenu(isHighScore);

        if (MusicPlayer.Instance != null)
        {
            MusicPlayer.Instance.StopMusic();
        }
        GlobalPlayerState.Save();

        CurrentScore = (levelNumber - 1);

        adManager.IncrementInterstitialCounter();
    }



    /// <summary>
    /// Reports only on mobile platforms, with no completion callback.
    /// </summary>
    private void SendScoreToLeaderboard(int score)
    {
        if (Application.isMobilePlatform)
        {
            Social.ReportScore(score, GetLeaderboardId(), null);
        }
    }

    /// <summary>
    /// Score reported to the leaderboard; the default is the current stage number.
    /// </summary>
    public virtual int GetScore()
    {
        return levelNumber;
    }

    public virtual bool ContinuePossibleWithCoins()
    {
        return GlobalPlayerState.Instance.coins >= coinsPerContinue;
    }

    /// <summary>
    /// A video continue needs the cooldown timer to have expired and a rewarded video to be ready.
    /// </summary>
    public virtual bool ContinuePossibleWithVideo()
    {
        return Timers.GetRemaining(Timer.IN_GAME_CONTINUE_COOLDOWN) <= 0
            && adManager.IsRewardedVideoAvailable();
    }

    /// <summary>
    /// Restarts the same stage after 2 seconds; levelNumber is unchanged.
    /// </summary>
    public IEnumerator DieTutorial()
    {
        ShowHelpText(LanguageManager.Instance.GetTextValue(Constants.TUTORIAL_DIE), 2);
        RestartLevel(2);
        yield return null;
    }

    /// <summary>
    /// Handles a crash. It is ignored once FINISHED, and setting CONTINUE makes Finish refuse to
    /// run afterwards. Music and recording stop, then after a random 0.3 to 1.0 s delay a
    /// screenshot is taken for the menus, scores are reported, and after 1.8 s more the continue
    /// menu opens if coins or a video can pay for it, otherwise Die runs.
    /// </summary>
    public virtual IEnumerator Continue()
    {
        if (levelState == LevelState.FINISHED)
        {
            yield break;
        }

        levelState = LevelState.CONTINUE;

        if (MusicPlayer.Instance != null)
        {
            MusicPlayer.Instance.StopMusic();
        }
        if (FindObjectOfType<EveryplayManager>() != null)
        {
            FindObjectOfType<EveryplayManager>().StopRecording();
        }


        String eventName = "die";
        Dictionary<string, object> dictEventParams = new Dictionary<string, object>();
        dictEventParams.Add("stage", LevelConfig.levelNumber);
        dictEventParams.Add("choppa", GlobalPlayerState.Instance.SelectedChoppa.Name);
        UnityEngine.Analytics.Analytics.CustomEvent(eventName, dictEventParams);

        yield return new WaitForSeconds(UnityEngine.Random.Range(0.3f, 1.0f));

        if (FindObjectOfType<ShareUtil>() != null)
        {
            FindObjectOfType<ShareUtil>().TakeScreenshot();
        }

        SendScoreToLeaderboard(GetScore());
        yield return new WaitForSeconds(1.8f);

        SendScoreToLeaderboard(levelNumber);


        if (ContinuePossibleWithCoins() || ContinuePossibleWithVideo())
        {
            if (menuManager)
            {
                menuManager.ShowContinueMenu();
            }
        }
        else
        {
            Die();
        }

        yield return null;
    }

    /// <summary>
    /// Spends coinsPerContinue without checking the balance, so callers should first check
    /// ContinuePossibleWithCoins.
    /// </summary>
    public void ContinueWithCoins()
    {
        String eventName = "continueCoins";
        Dictionary<string, object> dictEventParams = new Dictionary<string, object>();
        dictEventParams.Add("stage", LevelConfig.levelNumber);
        dictEventParams.Add("choppa", GlobalPlayerState.Instance.SelectedChoppa.Name);
        dictEventParams.Add("continueCoinAmount", coinsPerContinue);
        UnityEngine.Analytics.Analytics.CustomEvent(eventName, dictEventParams);

        GlobalPlayerState.Instance.SpendCoins(coinsPerContinue);

        DoContinue(true);
    }

    /// <summary>
    /// Callback from ShowRewardedVideo. The cooldown restarts only after a finished video; an
    /// unfinished one changes nothing and leaves the continue menu open.
    /// </summary>
    private void DoContinueAds(bool adFinished)
    {
        if (adFinished)
        {
            Timers.ResetTimer(Timer.IN_GAME_CONTINUE_COOLDOWN);
        }

        DoContinue(adFinished);
    }

    /// <summary>
    /// Resets every Platform, replaces the tagged raft and player (the raft goes back to the
    /// position stored at spawn), reattaches the camera, returns to RUNNING and refreshes the HUD
    /// and coin text.
    /// </summary>
    private void DoContinue(bool adFinished)
    {
        if (adFinished)
        {
            Platform[] platforms = FindObjectsOfType<Platform>();
            for (int i = 0; i < platforms.Length; i++)
            {
                platforms[i].Reset();
            }

            Destroy(GameObject.FindGameObjectWithTag("Raft"));
            Destroy(GameObject.FindGameObjectWithTag("Player"));

            Instantiate(raft, raftPosition, Quaternion.identity);

            GameObject player = this.playerSpawn.SpawnPlayer();

            FindObjectOfType<FollowPlayer>().OnContinue(player.GetComponent<PlayerLogic>());

            levelState = LevelState.RUNNING;
            menuManager.ShowHud();

            FindObjectOfType<CoinTextUpdater>().UpdateCoinText();
        }
    }

    public void ContinueWithVideo()
    {
        String eventName = "continueAds";
        Dictionary<string, object> dictEventParams = new Dictionary<string, object>();
        dictEventParams.Add("stage", LevelConfig.levelNumber);
        dictEventParams.Add("choppa", GlobalPlayerState.Instance.SelectedChoppa.Name);
        UnityEngine.Analytics.Analytics.CustomEvent(eventName, dictEventParams);


        UnityEngine.Analytics.Analytics.CustomEvent(AnalyticsEvents.WATCH_AD,
                        new Dictionary<string, object>());
        AppiraterUtil.SignificantAppiraterEvent();

        adManager.ShowRewardedVideo(DoContinueAds);
    }

    /// <summary>
    /// timeScale is reset first because the pause menu sets it to 0 and Restart waits in scaled
    /// time; the stage goes back to 1 before the reload.
    /// </summary>
    public void StartOver()
    {
        String eventName = AnalyticsEvents.START_OVER;
        Dictionary<string, object> dictEventParams = new Dictionary<string, object>();
        dictEventParams.Add("stage", LevelConfig.levelNumber);
        dictEventParams.Add("choppa", GlobalPlayerState.Instance.SelectedChoppa.Name);
        UnityEngine.Analytics.Analytics.CustomEvent(eventName, dictEventParams);
        Time.timeScale = 1;

        levelNumber = 1;
        StartCoroutine(Restart(0.0f));
    }

    public void RestartLevel(float waitForSeconds)
    {
        StartCoroutine(Restart(waitForSeconds));
    }

    /// <summary>
    /// timeScale is reset because this can be reached from the pause menu, which froze it.
    /// </summary>
    public void GoToMainMenu()
    {
        Time.timeScale = 1;
        SceneTransition sceneTransition = FindObjectOfType<SceneTransition>();
        sceneTransition.fadeOnInit = false;
        sceneTransition.noSceneChange = false;
        sceneTransition.reverseDirection = false;
        sceneTransition.initialize("menutest");
    }

    /// <summary>
    /// RESTARTING during the wait keeps Update's key handling and the stopwatch out of the way.
    /// WaitForSeconds uses scaled time, so this wait needs timeScale above 0.
    /// </summary>
    private IEnumerator Restart(float waitForSeconds)
    {
        levelState = LevelState.RESTARTING;
        yield return new WaitForSeconds(waitForSeconds);

        Application.LoadLevel(Application.loadedLevelName);
    }

    /// <summary>
    /// Escape or Submit resumes from PAUSED, pauses from RUNNING or FINISHED, and in CONTINUE skips
    /// the continue offer by calling Die.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetButtonDown("Submit"))
        {
            switch (levelState)
            {
                case LevelState.PAUSED:
                    Resume();
                    break;
                case LevelState.RUNNING:
                case LevelState.FINISHED:
                    Pause();
                    break;
                case LevelState.CONTINUE:
                    Die();
                    break;
            }
        }

        // While the camera drive is active, the early return also holds off the help-text
        // countdown.
        if (levelState == LevelState.STARTING_UP)
        {
            if (followPlayer != null && !followPlayer.CameraDriveActive)
            {
                Run();
            }
            else
            {
                return;
            }
        }
        else if (levelState == LevelState.RUNNING)
        {
            stopwatchTimer += Time.deltaTime;
        }

        // The text is cleared on the first frame the countdown drops below zero, so a 2-second
        // message lasts just over 2 seconds.
        if (helpTextDuration > 0)
        {
            helpTextDuration -= Time.deltaTime;
            if (helpTextDuration < 0)
            {
                ShowHelpText(string.Empty, 0);
            }
        }
    }

    /// <summary>
    /// When the app is sent to the background outside the editor, RUNNING or FINISHED play is
    /// paused so the pause menu is up on return.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        Logger.Debug("LevelConfig.OnApplicationPause(pauseStatus: {} )", pauseStatus.ToString());
        if (pauseStatus && !Application.isEditor)
        {
            switch (levelState)
            {
                case LevelState.RUNNING:
                case LevelState.FINISHED:
                    Pause();
                    break;
            }
        }
    }

    public void SelectChoppa()
    {
        SceneTransition sceneTransition = FindObjectOfType<SceneTransition>();
        sceneTransition.fadeOnInit = false;
        sceneTransition.noSceneChange = false;
        sceneTransition.reverseDirection = false;
        sceneTransition.initialize("selectchoppa");
    }


    /// <summary>
    /// Called from the UI to close the pause menu; it resumes through Resume, which toggles the
    /// state back.
    /// </summary>
    public void ShowHud()
    {
        menuManager.ShowHud();
        Resume();
    }

    /// <summary>
    /// Toggles to PAUSED first, then captures a screenshot, shows it in the pause dialog from the
    /// saved file, and freezes time with timeScale 0, which Resume, StartOver and GoToMainMenu
    /// undo.
    /// </summary>
    public void Pause()
    {
        TogglePause();
        if (FindObjectOfType<ShareUtil>() != null)
        {
            FindObjectOfType<ShareUtil>().TakeScreenshot();
        }

        Transform pauseMenu = menuManager.PauseMenu;
        Texture2D screenshot = new Texture2D(1280, 720);

        byte[] grabbedBytes = File.ReadAllBytes(Application.persistentDataPath + "/screenshot.png");
        screenshot.LoadImage(grabbedBytes);
        pauseMenu.Find("Dialog/RawImage/Screenshot").GetComponent<RawImage>().texture = screenshot;
        menuManager.ShowPauseMenu();
        Time.timeScale = 0;
    }

    public void Resume()
    {
        TogglePause();


        Time.timeScale = 1;
        menuManager.ShowHud();
    }

    public void Tutorial()
    {
        menuManager.ShowTutorial();
    }
}
