/*
 * Completes on a save that follows a grab made while the person was submerged. PERSON_GRAB sets a
 * flag when its submerged property is true, and PERSON_SAVE counts only while that flag is set.
 * START_LEVEL or PLAYER_DEATH clears the flag.
 */
using System;
using UnityEngine;

[Serializable]
public class SavePersonFromWaterMission : Mission
{
    private int progress;
    private int count;
    private bool grabbedWhileSubmerged;

    public SavePersonFromWaterMission()
    {
        progress = 0;
        count = 1;
        RewardCoins = 5;
        missionText = BuildMissionText("mission.savePersonFromWater", string.Empty);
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
        if (missionEvent.Type == MissionEventType.PERSON_GRAB)
        {
            // submerged
            bool submerged = (bool) missionEvent.Properties["submerged"];
            if (submerged)
            {
                grabbedWhileSubmerged = true;
            }
            // A grab only sets the flag and never counts as progress, so it reports false.
            return false;
        }
        else if (missionEvent.Type == MissionEventType.PERSON_SAVE)
        {
            if (grabbedWhileSubmerged)
            {
                // With count at 1, the first save after a submerged grab completes the mission.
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
            // Clearing the flag here means a submerged grab from an earlier life or level does not
            // qualify a later save.
            grabbedWhileSubmerged = false;
            return false;
        }
        return false;
    }
}
