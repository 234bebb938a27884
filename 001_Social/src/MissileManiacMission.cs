/*
 * Sets up the counting mission to finish after one destroyed missile cannon and pay 5 coins. The
 * goal also fills the placeholder in the text.
 */
using System;

[Serializable]
public class MissileManiacMission : BasicMission {

    public MissileManiacMission() {
        RewardCoins = 5;
        goal = 1;
        missionText = BuildMissionText("mission.missileManiac", goal.ToString());
        missionEventType = MissionEventType.DESTROY_MISSILE_CANNON;
        rewardText = BuildMissionText("mission.rewardCoins", RewardCoins.ToString());
    }
}
