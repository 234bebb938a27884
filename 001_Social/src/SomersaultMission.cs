/*
 * Tracks somersault events, marking the mission completed once the counted progress reaches its
 * target of one, with a five-coin reward shown in its text.
 */
using UnityEngine;

[System.Serializable]
public class SomersaultMission : Mission
{
    private int count;
    private bool grabbedWhileSubmerged;
    private int progress;

    public SomersaultMission()
    {
        progress = 0;
        count = 1;
        RewardCoins = 5;
        missionText = BuildMissionText("mission.somersault", string.Empty);
        rewardText = BuildMissionText("mission.rewardCoins", RewardCoins.ToString());
    }

    public override float Progress
    {
        get
        {
            // Float division gives a fraction of the target, e.g. 1 / 1 = 1.0 after one
            // somersault.
            return (float)progress / count;
        }
        set
        {

        }
    }

    public override bool OnMissionEvent(MissionEvent missionEvent)
    {
        if (missionEvent.Type == MissionEventType.SOMERSAULT)
        {
            progress++;

            // Progress keeps rising after completion, so a second somersault makes Progress 2.0.
            if (progress >= count)
            {
                Completed = true;
            }
            // Returns true for every somersault, even after completion; other event types return
            // false.
            return true;
        }

        return false;
    }

    public override bool IsEnabled()
    {
        return true;
    }
}
