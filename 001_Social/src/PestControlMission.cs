/*
 * Configures the shared base mission to need three NEUTRALIZE_SEAGULL events, with a five-coin
 * reward.
 */
using System;

[Serializable]
public class PestControlMission : BasicMission
{
    public PestControlMission()
    {
        goal = 3;
        RewardCoins = 5;
        missionText = BuildMissionText("mission.pestControl", goal.ToString());
        rewardText = BuildMissionText("mission.rewardCoins", RewardCoins.ToString());
        missionEventType = MissionEventType.NEUTRALIZE_SEAGULL;
    }
}
