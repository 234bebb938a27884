/*
 * Keeps integer counters in PlayerPrefs under keys built from a prefix and the Stat name, saving
 * after every write.
 */
using UnityEngine;
using CydeVik.Logging;

public class StatsUtil
{
	public enum Stat {
		DEATHS,
		SAVES,
		MISSIONS_COMPLETED,
		LOOT_CRATES,
		COINS,
		COINS_SPENT
	}

	private static readonly string STATS_PREFIX = "stats.";

	public static int GetInt( Stat stat) {
		// Missing keys read as 0, so a new stat starts from zero.
		return PlayerPrefs.GetInt( GetKey(stat));
	}

	public static void SetInt( Stat stat, int value) {
		PlayerPrefs.SetInt( GetKey(stat), value);
		PlayerPrefs.Save();
	}

	public static void AddInt( Stat stat, int amount) {
		int value = PlayerPrefs.GetInt( GetKey(stat));
		value+=amount;
		SetInt( stat, value);
	}
	
	internal static void AddInt(Stat stat)
	{
		AddInt(stat, 1);
	}

    private static string GetKey(Stat stat)
    {

        // Concatenating an enum uses the member name, so COINS becomes "stats.COINS".
        return STATS_PREFIX + stat;

    }

    public static void DebugStats()
    {
        foreach( Stat stat in Stat.GetValues(typeof(Stat)) )
        {
            Log.Debug(stat + "> " + GetInt(stat));
        }
    }
}
