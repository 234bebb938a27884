/*
 * Single-step mission: the first SEAGULL_ATTACK_SURVIVED event completes it, and any other event
 * is ignored.
 */
using System;
using UnityEngine;

[Serializable]
public class FowlPlayMission : Mission
{
    public FowlPlayMission()
    {
        RewardCoins = 5;
        missionText = BuildMissionText("mission.fowlplay", string.Empty);
        rewardText = BuildMissionText("mission.rewardCoins", RewardCoins.ToString());
    }

    public override bool OnMissionEvent(MissionEvent missionEvent)
    {
        if (missionEvent.Type == MissionEventType.SEAGULL_ATTACK_SURVIVED)
        {
            Completed = true;
            // True tells LaunchEvent that the event counted for this mission.
            return true;
        }
        return false;
    }
}
