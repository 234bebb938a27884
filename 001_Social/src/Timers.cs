using System;
using System.Collections.Generic;

/// <summary>
/// Named cooldowns, kept in the player's profile as end times in UTC ticks. ResetTimer starts a
/// cooldown: a continue for a video may come again after 10 minutes, coins for a video in the store
/// after 30 minutes and a mission reroll after 1 hour.
/// </summary>
public static class Timers
{
    private static readonly Dictionary<string, TimeSpan> durations = new Dictionary<string, TimeSpan>
    {
        { Timer.IN_GAME_CONTINUE_COOLDOWN, TimeSpan.FromMinutes(10) },
        { Timer.STORE_COIN_REWARD_COOLDOWN, TimeSpan.FromMinutes(30) },
        { Timer.MISSION_REROLL_COOLDOWN, TimeSpan.FromHours(1) }
    };

    /// <summary>
    /// Ticks left until the cooldown ends, never below 0. A timer never reset has 0 left.
    /// </summary>
    public static long GetRemaining(string timerId)
    {
        long endTicks;
        if (!GlobalPlayerState.Instance.timerData.TimerValues.TryGetValue(timerId, out endTicks))
        {
            return 0;
        }
        return Math.Max(0, endTicks - DateTime.UtcNow.Ticks);
    }

    /// <summary>
    /// Starts the cooldown again from now and saves the profile.
    /// </summary>
    public static void ResetTimer(string timerId)
    {
        GlobalPlayerState.Instance.timerData.TimerValues[timerId] = DateTime.UtcNow.Ticks + durations[timerId].Ticks;
        GlobalPlayerState.Save();
    }
}
