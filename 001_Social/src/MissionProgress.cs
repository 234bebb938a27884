/*
 * Queues mission popups (completed, new, status) and shows them under this object in batches. Each
 * On... call stores one prefab per mission, so a later call for the same mission replaces the
 * earlier one. Update spawns the whole queue once instantiatePeriod has passed, then shrinks and
 * destroys each panel after about four seconds of its state time. Each call also stops any playing
 * sound and plays its own clip.
 */
using DG.Tweening;
using CydeVik.Logging;
using System.Collections.Generic;
using UnityEngine;

public class MissionProgress : MonoBehaviour
{
    /// <summary>
    /// Pending popups keyed by mission; cleared after each batch is spawned.
    /// </summary>
    private Dictionary<Mission, GameObject> missionPrefabs = new Dictionary<Mission, GameObject>();

    public GameObject missionCompletePanel;
    public GameObject newMissionPanel;
    public GameObject missionStatusPanel;

    public AudioClip complete;
    public AudioClip status;
    public AudioClip newMission;
    private AudioSource audioSource;
    private List<GameObject> panels;
    public float instantiatePeriod = 0.25f;
    private float instantiateTimer;

    private void Awake()
    {
        panels = new List<GameObject>();
        audioSource = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    private void Update()
    {
        for (int i = 0; i < panels.Count; i++)
        {
            var panel = panels[i];
            // Past 4 s the shrink tween starts, and at 4.25 s, once the 0.25 s tween has run, the
            // panel is dropped and destroyed; the i-- keeps the next panel from being skipped.
            if (panel.GetComponent<MissionPanel>().stateTime > 4f)
            {
                panel.transform.DOScale(0f, 0.25f).SetEase(Ease.OutBounce).SetUpdate(UpdateType.Late, true);
            }

            if (panel.GetComponent<MissionPanel>().stateTime > 4.25f)
            {
                panels.RemoveAt(i--);
                Destroy(panel);
            }
        }

        instantiateTimer += Time.deltaTime;
        // With the default 0.25 s period, a popup queued on an empty queue appears about a quarter
        // second later, because AddPanelToQueue resets the timer.
        if (instantiateTimer > instantiatePeriod)
        {
            foreach (var mission in missionPrefabs.Keys)
            {
                InstantiateNewPanel(missionPrefabs[mission], mission);
            }
            instantiateTimer = 0f;
            missionPrefabs.Clear();
        }
    }

    internal void OnMissionComplete(Mission mission)
    {
        Log.Debug("Mission completed {}", mission.MissionText);
        AddPanelToQueue(missionCompletePanel, mission);
        audioSource.Stop();
        audioSource.PlayOneShot(complete);
    }

    internal void OnNewMission(Mission mission)
    {
        Log.Debug("New mission {}", mission.MissionText);
        AddPanelToQueue(newMissionPanel, mission);
        audioSource.Stop();
        audioSource.PlayOneShot(newMission);
    }

    internal void OnMissionStatus(Mission mission)
    {
        Log.Debug("New mission {}", mission.MissionText);
        AddPanelToQueue(missionStatusPanel, mission);
        audioSource.Stop();
        audioSource.PlayOneShot(status);
    }

    private void AddPanelToQueue(GameObject prefab, Mission mission)
    {
        // The timer restarts only for the first entry, so further requests during a pending batch
        // do not push it back.
        if (missionPrefabs.Count <= 0)
        {
            instantiateTimer = 0f;
        }
        // Remove then Add keeps one entry per mission, holding the latest prefab.
        if (missionPrefabs.ContainsKey(mission))
        {
            missionPrefabs.Remove(mission);
        }
        missionPrefabs.Add(mission, prefab);
    }

    private void InstantiateNewPanel(GameObject prefab, Mission mission)
    {
        GameObject panelObj = Instantiate(prefab);
        // MissionProgress object is the parent object
        panelObj.transform.SetParent(transform, false);
        var missionPanel = panelObj.GetComponent<MissionPanel>();
        missionPanel.SetMission(mission);
        panels.Add(panelObj);
    }
}
