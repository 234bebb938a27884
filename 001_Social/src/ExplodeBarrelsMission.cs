/*
 * Configures the shared base mission to need three BARREL_EXPLODE events, with a five-coin reward.
 */
using System;

[Serializable]
public class ExplodeBarrelsMission : BasicMission
{
    public ExplodeBarrelsMission()
    {
        RewardCoins = 5;
        goal = 3;
        missionText = BuildMissionText("mission.explodeBarrels", goal.ToString());
        missionEventType = MissionEventType.BARREL_EXPLODE;
        rewardText = BuildMissionText("mission.rewardCoins", RewardCoins.ToString());
    }
}
