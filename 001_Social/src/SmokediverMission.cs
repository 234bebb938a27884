/*
 * Counts saves of people that follow a burn, paying 5 coins once one such save happens. A level
 * start or a player death clears the burn.
 */
using System;

[Serializable]
public class SmokediverMission : Mission {
    /// <summary>How many times should the player burn and then resuce a person?</summary>
    private readonly int count;

    /// <summary>
    /// Set by a burn and cleared by a level start or player death, so the burn and the save must
    /// fall between two such resets.
    /// </summary>
    private bool smoked;
    private int progress;

    public SmokediverMission() {
        progress = 0;
        count = 1;

        RewardCoins = 5;
        missionText = BuildMissionText("mission.smokeDiver", string.Empty);
        rewardText = BuildMissionText("mission.rewardCoins", RewardCoins.ToString());
    }

    public override float Progress {
        get { return (float) progress/count; }
        set { }
    }

    public override bool OnMissionEvent(MissionEvent missionEvent) {
        if (missionEvent.Type == MissionEventType.PERSON_BURN) {
            smoked = true;
            return false;
        }

        if (missionEvent.Type == MissionEventType.PERSON_SAVE) {
            // A save with no earlier burn is ignored. After a burn, every save counts, because
            // smoked stays true until it is reset.
            if (smoked) {
                progress++;
                if (progress >= count) {
                    Completed = true;
                }
                return true;
            }
            return false;
        }

        if (missionEvent.Type == MissionEventType.START_LEVEL ||
            missionEvent.Type == MissionEventType.PLAYER_DEATH) {
            smoked = false;
            return false;
        }
        return false;
    }
}
