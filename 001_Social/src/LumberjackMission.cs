/*
 * Completes in one step when a sawblade is destroyed and pays 5 coins, so progress jumps straight
 * from 0 to 1.
 */
using System;


[Serializable]
public class LumberjackMission : Mission {

    public LumberjackMission() {
        RewardCoins = 5;
        missionText = BuildMissionText("mission.lumberjack", string.Empty);
        rewardText = BuildMissionText("mission.rewardCoins", RewardCoins.ToString());
    }

    public override float Progress {
        get { return Completed ? 1.0f : 0f; }
        set {  }
    }

    public override bool OnMissionEvent(MissionEvent missionEvent) {
        // Later sawblade events still return true but change nothing.
        if (missionEvent.Type == MissionEventType.DESTROY_SAWBLADE) {
            Completed = true;
            return true;
        }
        return false;
    }
}
