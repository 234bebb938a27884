/*
 * Completes on a person save made with no PERSON_DAMAGE event since the last START_LEVEL or
 * PLAYER_DEATH. Damage only sets a flag, a save counts while the flag is clear, and a level start
 * or death clears it.
 */
using System;
using UnityEngine;

[Serializable]
public class SavePersonNoHarmMission : Mission
{
    private int progress;
    private int count;
    private bool damaged;

    public SavePersonNoHarmMission()
    {
        progress = 0;
        count = 1;
        RewardCoins = 5;
        missionText = BuildMissionText("mission.savePersonNoHarm", string.Empty);
        rewardText = BuildMissionText("mission.rewardCoins", RewardCoins.ToString());
    }

    public override float Progress
    {
        get
        {
            return progress / (float) count;
        }
        set
        {
        }
    }

    public override bool OnMissionEvent(MissionEvent missionEvent)
    {
        if (missionEvent.Type == MissionEventType.PERSON_DAMAGE)
        {
            // Track if the person gets damaged
            damaged = true;
            return false;
        }
        else if (missionEvent.Type == MissionEventType.PERSON_SAVE)
        {
            // Because the flag is a single bool, one damage event blocks every save until it is
            // cleared, not just the save of the damaged person.
            if (!damaged)
            {
                // If no damage taken increment progress
                progress++;
                if (progress >= count)
                {
                    Completed = true;
                }
                return true;
            }
            return false;
        }
        else if (missionEvent.Type == MissionEventType.START_LEVEL || missionEvent.Type == MissionEventType.PLAYER_DEATH)
        {
            // Each level or life starts with a clean record.
            damaged = false;
            return false;
        }
        return false;
    }
}
