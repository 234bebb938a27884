/*
 * Configures the shared base mission to need three PERSON_CLEANSED events, with a five-coin
 * reward.
 */
using System;

[Serializable]
public class NeedABathMission : BasicMission
{
    public NeedABathMission()
    {
        goal = 3;
        RewardCoins = 5;
        missionText = BuildMissionText("mission.needABath", goal.ToString());
        rewardText = BuildMissionText("mission.rewardCoins", RewardCoins.ToString());
        missionEventType = MissionEventType.PERSON_CLEANSED;
    }
}
