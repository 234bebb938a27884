/*
 * Completes in one step when a missile hit is survived and pays 5 coins, so progress jumps
 * straight from 0 to 1.
 */
using System;


[Serializable]
public class LaunchPanicMission : Mission {

    public LaunchPanicMission() {
        RewardCoins = 5;
        missionText = BuildMissionText("mission.launchPanic", string.Empty);
        rewardText = BuildMissionText("mission.rewardCoins", RewardCoins.ToString());
    }

    public override float Progress {
        get { return Completed ? 1.0f : 0f; }
        set {  }
    }

    public override bool OnMissionEvent(MissionEvent missionEvent) {
        // Any other event type is ignored and reported as not handled.
        if (missionEvent.Type == MissionEventType.SURVIVE_MISSILE_HIT) {
            Completed = true;
            return true;
        }
        return false;
    }
}
