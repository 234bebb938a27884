/*
 * Mission finished by crossing one hard route: each TRAVERSE_HARD_ROUTE event adds one to
 * progress, and Completed is set once progress reaches count, which is one here.
 */
using System;
using UnityEngine;

[Serializable]
public class HardRouteMission : Mission
{
    private int progress;
    private int count;

    public HardRouteMission()
    {
        progress = 0;
        count = 1;
        RewardCoins = 5;
        missionText = BuildMissionText("mission.hardRoute", string.Empty);
        rewardText = BuildMissionText("mission.rewardCoins", RewardCoins.ToString());
    }

    public override float Progress
    {
        get
        {
            // With count at 1, this reads 0 before the event and 1 after it.
            return progress / (float) count;
        }
        set
        {
        }
    }

    public override bool OnMissionEvent(MissionEvent missionEvent)
    {
        if (missionEvent.Type == MissionEventType.TRAVERSE_HARD_ROUTE)
        {
            progress++;
            if (progress >= count)
            {
                Completed = true;
            }
            return true;
        }
        return false;
    }
}
