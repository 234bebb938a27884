// Stands in for Everyplay, the gameplay video recorder: it keeps the recording state and prints
// what happened; no video is made.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Supported and ready at once; stopping a recording keeps it as the last one and raises
/// RecordingStopped.
/// </summary>
public static class Everyplay
{
    public delegate void ReadyForRecordingDelegate(bool enabled);
    public delegate void RecordingStoppedDelegate();

    private static bool recording;
    private static bool paused;
    private static bool hasRecording;

    /// <summary>
    /// Never raised: the stand-in is ready from the start.
    /// </summary>
    public static event ReadyForRecordingDelegate ReadyForRecording
    {
        add { }
        remove { }
    }

    public static event RecordingStoppedDelegate RecordingStopped;

    public static bool IsSupported()
    {
        return true;
    }

    public static bool IsReadyForRecording()
    {
        return true;
    }

    public static bool IsRecordingSupported()
    {
        return true;
    }

    public static void StartRecording()
    {
        recording = true;
        paused = false;
        Debug.Log("Everyplay: recording started");
    }

    public static void StopRecording()
    {
        if (!recording)
            return;
        recording = false;
        paused = false;
        hasRecording = true;
        Debug.Log("Everyplay: recording stopped");
        if (RecordingStopped != null)
            RecordingStopped();
    }

    public static void PauseRecording()
    {
        if (!recording)
            return;
        paused = true;
        Debug.Log("Everyplay: recording paused");
    }

    public static void ResumeRecording()
    {
        if (!recording || !paused)
            return;
        paused = false;
        Debug.Log("Everyplay: recording resumed");
    }

    public static void PlayLastRecording()
    {
        Debug.Log(hasRecording ? "Everyplay: playing the last recording" : "Everyplay: no recording to play");
    }

    /// <summary>
    /// Null metadata is printed as none.
    /// </summary>
    public static void SetMetadata(Dictionary<string, object> metadata)
    {
        string text = metadata == null ? "none" : string.Join(", ", metadata.Select(pair => pair.Key + "=" + pair.Value));
        Debug.Log("Everyplay: metadata " + text);
    }
}
