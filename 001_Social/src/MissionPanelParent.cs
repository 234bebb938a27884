/*
 * Shows one panel per current mission under this object and rebuilds the list each time the object
 * is enabled. On a reroll, the old panels are detached and tweened off screen instead of being
 * destroyed outright. New panels are then built in their place, and focus returns to the play
 * button.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MissionPanelParent : MonoBehaviour
{
    public GameObject missionPanelPrefab;
    private GameObject playButton;

    private void Start()
    {
        // The path is relative to the parent; Start must run before OnMissionReroll uses
        // playButton.
        playButton = transform.parent.Find("Dialog/HorizontalButtons/PlayButton").gameObject;
    }

    private void InitializePanels()
    {
        var playerState = GlobalPlayerState.Instance;
        foreach (var mission in playerState.Missions)
        {
            GameObject panelObj = Instantiate(missionPanelPrefab);
            panelObj.transform.SetParent(transform, false);
            var missionPanel = panelObj.GetComponent<MissionPanel>();
            if (missionPanel == null)
            {
                Debug.LogWarning("MissionPanel prefab missing MissionPanel script");
                continue;
            }
            missionPanel.SetMission(mission);
        }
    }

    public void OnEnable()
    {
        foreach (Transform child in transform)
        {
            Destroy(child.gameObject);
        }
        InitializePanels();
    }

    public void OnMissionReroll()
    {
        foreach (Transform child in transform)
        {
            // Reparenting first keeps the falling old panels out of the list that InitializePanels
            // refills; SetUpdate(true) lets the tweens run even when the time scale is zero.
            child.transform.SetParent(transform.parent, true);
            child.DOMoveY(-30f, 3f).SetUpdate(true);
            child.DORotate(new Vector3(0, 0, UnityEngine.Random.Range(-10f, 10f)), 0.25f).SetUpdate(true);
        }
        InitializePanels();
        EventSystem.current.SetSelectedGameObject(playButton);
    }
}
