/*
 * Counts crate pickups toward a goal of three: each COLLECT_CRATE event adds one, sets Completed
 * once the goal is reached and is reported as handled, while other event types are ignored.
 */
using System;
using UnityEngine;
using CydeVik.Logging;

[Serializable]
public class CollectCrates : Mission
{
    private int crates;
    private int cratesGoal;

    public CollectCrates()
    {
        crates = 0;
        cratesGoal = 3;
        RewardCoins = 5;
        missionText = BuildMissionText("mission.collectCrates", cratesGoal.ToString());
        rewardText = BuildMissionText("mission.rewardCoins", RewardCoins.ToString());
    }

    public override float Progress
    {
        get
        {
            // The float cast avoids integer division, so two of three crates reads about 0.67
            // rather than 0.
            return crates / (float) cratesGoal;
        }
        set
        {
        }
    }

    public override bool OnMissionEvent(MissionEvent missionEvent)
    {
        if (missionEvent.Type == MissionEventType.COLLECT_CRATE)
        {
            crates++;
            if (crates >= cratesGoal)
            {
                Completed = true;
            }
            return true;
        }
        return false;
    }
}
