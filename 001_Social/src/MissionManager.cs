/*
 * Keeps the player's active missions topped up to one and routes gameplay events to them, drawing
 * new missions at random from the concrete Mission subclasses found by reflection. Awake builds
 * the type list and sets the singleton, so CheckForMissions and the static Event entry work only
 * after it. On completion, LaunchEvent shows the popup through MissionProgress, pays coins and
 * records the type so the next draw avoids it. It also spawns a coin effect on the player and
 * sends an analytics event. Mission state itself lives in GlobalPlayerState.
 */
using CydeVik.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;

public class MissionManager : MonoBehaviour
{
    private const int maxMissions = 1;

    /// <summary>
    /// Found by scene lookup in CheckForMissions and null before that; the popup paths test it
    /// before use.
    /// </summary>
    private MissionProgress missionProgress;
    private Type[] allMissions;

    public static MissionManager Instance { get; private set; }

    public GameObject coinPrefab;

    /// <summary>
    /// Any non-abstract type assignable to Mission in a loaded assembly becomes eligible for random
    /// assignment, with no registration needed.
    /// </summary>
    public Type[] GetAllMissions()
    {
        var baseMissionType = typeof(Mission);

        return AppDomain.CurrentDomain.GetAssemblies()
            .SelectMany(s => s.GetTypes())
            .Where(p => baseMissionType.IsAssignableFrom(p) && !p.IsAbstract)
            .ToArray();
    }

    private void Awake()
    {
        allMissions = GetAllMissions();
        Instance = this;
    }

    public void CheckForMissions()
    {
        missionProgress = FindObjectOfType<MissionProgress>();
        if (missionProgress == null)
        {
            return;
        }

        GlobalPlayerState playerState = GlobalPlayerState.Instance;


        // Drops disabled saved missions; the i-- after RemoveAt revisits the same index, e.g.
        // removing A from [A,B] moves B to index 0, which is checked next.
        for (int i = 0; i < playerState.Missions.Count; i++)
        {
            var mission = playerState.Missions[i];
            if (!mission.IsEnabled())
            {
                // remove if it is disabled
                playerState.Missions.RemoveAt(i--);
            }
            else
            {
                // Status popups for the kept missions appear only on level 1.
                if (LevelConfig.levelNumber == 1)
                {
                    missionProgress.OnMissionStatus(mission);
                }
            }
        }

        while (playerState.Missions.Count < maxMissions)
        {
            AssignNewMission(playerState.LastMissionType);
        }
    }

    /// <summary>
    /// Replaces all current missions with one new instance; the type needs a parameterless
    /// constructor and must derive from Mission, or the creation or the cast throws.
    /// </summary>
    public void AssignSpecificMission(Type newMissionType)
    {
        GlobalPlayerState playerState = GlobalPlayerState.Instance;

        playerState.Missions.Clear();
        var mission = (Mission) Activator.CreateInstance(newMissionType);
        playerState.Missions.Add(mission);

        if (missionProgress != null)
        {
            missionProgress.OnNewMission(mission);
        }
    }

    private void AssignNewMission(Type lastMissionType)
    {
        AssignNewMission(lastMissionType, true);
    }

    private void AssignNewMission(Type lastMissionType, bool notify)
    {
        GlobalPlayerState playerState = GlobalPlayerState.Instance;
        Type newMissionType;

        bool sameLatest;
        Mission newMission = null;
        // Necessary to make sure the same mission doesn't get rerolled
        do
        {
            // Draws until it gets a type other than lastMissionType whose instance is enabled; a
            // disabled draw sets sameLatest so that the loop repeats.
            newMissionType = Utils.GetRandom(allMissions);
            sameLatest = lastMissionType != null &&  lastMissionType == newMissionType;
            if (sameLatest)
            {
                continue;
            }

            newMission = (Mission)Activator.CreateInstance(newMissionType);
            if (!newMission.IsEnabled())
            {
                Log.Debug("Mission {} has been disabled", newMission.MissionText);
                sameLatest = true;
                newMission = null;
                continue;
            }
        } while (sameLatest);

        playerState.Missions.Add(newMission);

        if (missionProgress != null && notify)
        {
            missionProgress.OnNewMission(newMission);
        }
    }

    private void Update()
    {
        // Reroll current mission
        if (Debug.isDebugBuild)
        {
            if (Input.GetKeyDown("m"))
            {
                // Debug key M swaps the first mission for a different random type; S below shows
                // its status again.
                var missionType = GlobalPlayerState.Instance.Missions[0].GetType();
                GlobalPlayerState.Instance.Missions.Clear();
                AssignNewMission(missionType);
            }
            if (Input.GetKeyDown(KeyCode.S))
            {
                missionProgress.OnMissionStatus(GlobalPlayerState.Instance.Missions[0]);
            }
        }
    }

    /// <summary>
    /// Static entry point for gameplay code; events raised while Instance is unset are dropped with
    /// a warning.
    /// </summary>
    public static void Event(MissionEvent missionEvent)
    {
        if (Instance != null)
        {
            Instance.LaunchEvent(missionEvent);
        }
        else
        {
            Debug.LogWarning("No MissionManager instance found");
        }
    }

    public void LaunchEvent(MissionEvent missionEvent)
    {
        GlobalPlayerState playerState = GlobalPlayerState.Instance;
        // Check messions (Progress progress is updated in missions)
        for (int i = 0; i < playerState.Missions.Count; i++)
        {
            var mission = playerState.Missions[i];
            // Only missions that report the event as relevant are rewarded and removed, or given a
            // status popup.
            if (mission.OnMissionEvent(missionEvent))
            {
                if (mission.Completed)
                {
                    // The reward, coin effect and analytics need a MissionProgress, but the
                    // completed mission is removed either way.
                    if (missionProgress != null)
                    {
                        missionProgress.OnMissionComplete(mission);
                        // The coin count returned by the player state sets how many coins the
                        // spawned effect emits.
                        var coinCount = playerState.OnMissionComplete(mission);
                        // CheckForMissions reads this so that the refill avoids repeating this
                        // type.
                        playerState.LastMissionType = mission.GetType();
                        var coinObj = Instantiate(coinPrefab);
                        var player = FindObjectOfType<PlayerLogic>();
                        var trans = coinObj.transform;
                        var pos = player.transform.position;
                        coinObj.transform.position = pos;
                        trans.position = pos;
                        coinObj.transform.SetParent(player.transform);
                        coinObj.GetComponent<ConstantSpawner>().spawnCount = coinCount;
                        Analytics.CustomEvent("completeMission", new Dictionary<string, object>
                        {
                            {"stage", LevelConfig.levelNumber },
                            {"choppa", GlobalPlayerState.Instance.SelectedChoppa.Name},
                            {"mission", mission.GetType().ToString()},
                        });
                    }
                    // RemoveMission
                    playerState.Missions.RemoveAt(i--);
                }
                else
                {
                    if (missionProgress != null)
                    {
                        missionProgress.OnMissionStatus(mission);
                    }
                }
            }
        }

        // Achievements depend only on the event type, not on the active missions.
        switch (missionEvent.Type)
        {
            case MissionEventType.SOMERSAULT:
                AchievementUtil.TriggerAchievement(AchievementUtil.AchievementEnum.STUNTMAN);
                break;
            case MissionEventType.NEUTRALIZE_SEAGULL:
                AchievementUtil.TriggerAchievement(AchievementUtil.AchievementEnum.PEST_CONTROL);
                break;
            case MissionEventType.PERSON_BURN:
                AchievementUtil.TriggerAchievement(AchievementUtil.AchievementEnum.FIRST_DEGREE_BURN);
                break;
        }
    }

    /// <summary>
    /// Reroll the mission and reset the reroll cooldown.
    /// </summary>
    public void RerollMission(Mission mission)
    {
        // The type is taken before removal so that the replacement differs; notify is false
        // because the panel parent redraws its own panels instead.
        var type = mission.GetType();
        GlobalPlayerState.Instance.Missions.Remove(mission);
        AssignNewMission(type, false);
        var missionPanelParent = FindObjectOfType<MissionPanelParent>();
        if (missionPanelParent != null)
        {
            missionPanelParent.OnMissionReroll();
        }
        Timers.ResetTimer(Timer.MISSION_REROLL_COOLDOWN);
    }
}
