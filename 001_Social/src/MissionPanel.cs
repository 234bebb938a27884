/*
 * Binds a mission to every TextBinder under this panel, accumulates time in stateTime each frame,
 * and forwards reroll requests for that mission to the scene's MissionManager.
 */
using UnityEngine;

public class MissionPanel : MonoBehaviour {
    private Mission mission;
    public float stateTime;

    public void SetMission(Mission mission) {
        this.mission = mission;
        TextBinder[] textBinders = GetComponentsInChildren<TextBinder>();
        foreach (TextBinder childBinder in textBinders) {
            childBinder.targetObject = mission;
        }
    }

    private void Update() {
        stateTime += Time.deltaTime;
    }

    /// <summary>
    /// Passes the mission last given to SetMission, or null if none was set.
    /// </summary>
    public void RerollMission() {
        FindObjectOfType<MissionManager>().RerollMission(mission);
    }
}
