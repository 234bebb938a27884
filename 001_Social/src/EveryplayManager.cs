/*
 * Wraps the Everyplay recording API for a scene: it tracks readiness, forwards start, stop, pause
 * and resume requests, and attaches gameplay metadata to recordings. Awake subscribes to
 * ReadyForRecording (only while not yet ready) and to RecordingStopped, and OnDestroy removes both
 * handlers. SetupMetadata fills the metaData field, and AssignMetadata passes that dictionary to
 * Everyplay when a recording stops, so SetupMetadata has to run before the recording ends.
 */
using CydeVik.Logging;
using SmartLocalization;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class EveryplayManager : MonoBehaviour
{
    private bool readyForRecording;
    private Dictionary<string, object> metaData;

    public EveryplayManager()
    {
    }

    public void OnReadyForRecording(bool enabled)
    {
        Log.Debug("Everyplay OnReadyForRecording {}", enabled.ToString());
        readyForRecording = enabled;
    }

    void Awake()
    {
        
        // First of all, you can check if Everyplay is supported on the device
        if (Everyplay.IsSupported())
        {
            // OK, Everyplay is supported on this device    
            Log.Debug("Everyplay is supported on this device");
        }
        else
        {
            // Everyplay is not supported on this device   
            Log.Debug("Everyplay not supported on this device");
        }

        // When already ready, the event is not subscribed, so OnReadyForRecording runs only on
        // devices that become ready later.
        if (!Everyplay.IsReadyForRecording())
        {
            Log.Debug("Everyplay not yet ready to record, registering for event");
            Everyplay.ReadyForRecording += OnReadyForRecording;
        }
        else
        {
            // Everyplay is ready to record yay!! ROCK ON!
            Log.Debug("Everyplay ready to record, ROCK ON!");
            this.readyForRecording = enabled;
        }

        Everyplay.RecordingStopped += AssignMetadata;
    }

    void OnDestroy()
    {
        // C# events allow removing a handler that was never added, so both removals run
        // unconditionally.
        Everyplay.ReadyForRecording -= OnReadyForRecording;
        Everyplay.RecordingStopped -= AssignMetadata;
    }

    void Update()
    {
    }

    public bool CanRecord()
    {
        return Everyplay.IsRecordingSupported();
    }

    public void StartRecording()
    {
        // Each recording call returns without effect where recording is unsupported, so callers
        // need not check first.
        if (!CanRecord())
        {
            return;
        }

        Everyplay.StartRecording();
    }

    public void StopRecording()
    {
        if (!CanRecord())
        {
            return;
        }
        Everyplay.StopRecording();
    }

    public void PauseRecording()
    {
        if (!CanRecord())
        {
            return;
        }
        Everyplay.PauseRecording();
    }

    public void ResumeRecording()
    {
        if (!CanRecord())
        {
            return;
        }
        Everyplay.ResumeRecording();
    }

    public void ShareVideo()
    {
        Everyplay.PlayLastRecording();
        // The analytics event takes the stage from the static LevelConfig.levelNumber and the
        // choppa name from GlobalPlayerState.
        var evName = AnalyticsEvents.SHARE_VIDEO;
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("stage", LevelConfig.levelNumber);
        dict.Add("choppa", GlobalPlayerState.Instance.SelectedChoppa.Name);
        Analytics.CustomEvent(evName, dict);
    }

    void AssignMetadata()
    {
        Log.Debug("Assigning metadata to video");
        Everyplay.SetMetadata(metaData);
    }

    internal void SetupMetadata(int levelNumber, Choppa selectedChoppa)
    {
        // If recording is unsupported, metaData keeps its previous value.
        if (!Everyplay.IsRecordingSupported())
        {
            return;
        }

        Log.Debug("Setting meta data");
        metaData = new Dictionary<string, object>();
        metaData.Add("power", selectedChoppa.Power);
        metaData.Add("ladder", selectedChoppa.Ladder);
        metaData.Add("armor", selectedChoppa.Armor);
        metaData.Add("chopper", selectedChoppa.Name);
        // The level name is added only when a LevelConfig exists in the scene.
        LevelConfig levelConfig = GameObject.FindObjectOfType<LevelConfig>();
        if (levelConfig != null) {
            metaData.Add("levelName", levelConfig.GetLevelName());
        }
        // Stage is left out for non-positive numbers, e.g. levelNumber 0 yields only power,
        // ladder, armor, chopper and possibly levelName.
        if (levelNumber > 0)
        {
            metaData.Add("stage", levelNumber);
        }
    }
}
