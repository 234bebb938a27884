/// <summary>
/// Ids of the cooldowns kept by Timers. They are strings because a TimerCountdown names its timer
/// in the inspector.
/// </summary>
public static class Timer
{
    public const string IN_GAME_CONTINUE_COOLDOWN = "inGameContinueCooldown";
    public const string STORE_COIN_REWARD_COOLDOWN = "storeCoinRewardCooldown";
    public const string MISSION_REROLL_COOLDOWN = "missionRerollCooldown";
}
