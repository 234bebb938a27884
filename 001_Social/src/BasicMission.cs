/*
 * Counts mission events of one configured type toward a goal that subclasses set, reports the
 * fraction reached, and marks the mission completed once the goal is met.
 */
using System;

[Serializable]
public abstract class BasicMission : Mission {
    protected int goal;
    protected int progress;
    protected MissionEventType missionEventType;

    protected BasicMission() {}

    public override float Progress {
        get { return (float) progress / goal; }
        set {  }
    }

    /// <summary>
    /// Returns true once progress reaches the goal. For example, with goal 3 it returns true on the
    /// third call and on every later call.
    /// </summary>
    protected bool IncrementProgress() {
        progress++;
        if (progress >= goal) {
            Completed = true;
            return true;
        }
        return false;
    }

    public override bool OnMissionEvent(MissionEvent missionEvent) {
        if (missionEvent.Type == missionEventType) {
            if (IncrementProgress()) {
                Completed = true;
            }
            return true;
        }
        return false;
    }
}
