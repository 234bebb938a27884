using System.Collections;
using UnityEngine;

/// <summary>
/// Configuration for the survival level. The time flown on the stopwatch is the result; the best
/// one is kept when the chopper goes down, and the score is that time in milliseconds.
/// </summary>
public class SurvivalLevelConfig : LevelConfig
{
    private StopwatchTimer stopwatch;

    protected override string GetAssetPath()
    {
        return "Survival/";
    }

    protected override void OnStart()
    {
        if (MusicPlayer.Instance != null)
        {
            MusicPlayer.Instance.StartSurvivalMusic();
        }
        stopwatch = FindObjectOfType<StopwatchTimer>();
    }

    /// <summary>
    /// The HUD stopwatch runs while the level runs, as stopwatchTimer counts: it starts when the
    /// level runs and stops when the chopper goes down.
    /// </summary>
    void LateUpdate()
    {
        if (levelState == LevelState.RUNNING)
        {
            stopwatch.StartStopwatch();
        }
        else
        {
            stopwatch.StopStopwatch();
        }
    }

    public override int GetScore()
    {
        return (int)(stopwatchTimer * 1000);
    }

    /// <summary>
    /// The survival ground is flat, so spawned pieces are never tilted.
    /// </summary>
    protected override Quaternion GetSpawnRotation(Vector3 originalPlayerPosition)
    {
        return Quaternion.identity;
    }

    protected override string GetLeaderboardId()
    {
        return "SURVIVAL_LEADERBOARD_ID";
    }

    public override IEnumerator Continue()
    {
        if (levelState != LevelState.FINISHED && stopwatchTimer > GlobalPlayerState.Instance.BestTime)
        {
            GlobalPlayerState.Instance.BestTime = stopwatchTimer;
            GlobalPlayerState.Save();
        }
        return base.Continue();
    }
}
