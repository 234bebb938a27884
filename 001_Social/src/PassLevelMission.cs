/*
 * Completes when a PASS_LEVEL event arrives while the level number is at least three; progress is
 * read from the current level number instead of being kept as a count.
 */
using System;
using UnityEngine;

[Serializable]
public class PassLevelMission : Mission
{
    private int passLevel;

    public PassLevelMission()
    {
        passLevel = 3;
        RewardCoins = 5;
        missionText = BuildMissionText("mission.passLevel", passLevel.ToString());
        rewardText = BuildMissionText("mission.rewardCoins", RewardCoins.ToString());
    }

    public override float Progress
    {
        get
        {
            // Example: on level 2 this gives (2-1)/3, about 0.33, and Min caps it at 1 from level
            // 4 up.
            return Mathf.Min((LevelConfig.levelNumber-1f) / passLevel, 1f);
        }
        set
        {
        }
    }

    public override bool OnMissionEvent(MissionEvent missionEvent)
    {
        if (missionEvent.Type == MissionEventType.PASS_LEVEL)
        {
            if (LevelConfig.levelNumber >= passLevel)
            {
                Completed = true;
            }
            return true;
        }
        return false;
    }
}
