/*
 * Completes after three PERSON_SAVE events, each counted and reported as handled; other events are
 * ignored.
 */
using System;

[Serializable]
public class SavePeople : Mission
{
    private int people;
    private int saved;

    public SavePeople()
    {
        people = 3;
        RewardCoins = 5;
        saved = 0;
        missionText = BuildMissionText("mission.savePeople", people.ToString());
        rewardText = BuildMissionText("mission.rewardCoins", RewardCoins.ToString());
    }

    public override bool OnMissionEvent(MissionEvent missionEvent)
    {
        if (missionEvent.Type == MissionEventType.PERSON_SAVE)
        {
            saved++;
            if (saved >= people)
            {
                Completed = true;
            }
            return true;
        }
        return false;
    }

    public override float Progress
    {
        get
        {
            // The float cast gives fractional progress, e.g. one save of three reads about 0.33.
            return saved / (float)people;
        }
        set
        {
        }
    }
}
