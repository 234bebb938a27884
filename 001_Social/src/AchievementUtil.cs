/*
 * Maps each AchievementEnum value to its service id through a static dictionary and reports it to
 * Social at 100 percent progress, which the service treats as fully earned. Callers pass only the
 * enum, so the ids live in one place, and a new enum value needs a matching dictionary entry. The
 * result callback only logs; nothing retries a failed report or records it locally.
 */
using System.Collections.Generic;
using CydeVik.Logging;
using UnityEngine;

/// <summary>
/// Unlocks achievements on the platform's game service through Social, each under its achievement
/// id. Reporting one already unlocked changes nothing.
/// </summary>
public static class AchievementUtil
{
    public enum AchievementEnum
    {
        ACE_PILOT,
        TOP_GUN,
        STUNTMAN,
        PEST_CONTROL,
        FIRST_DEGREE_BURN,
        MAXED_OUT_BABY,
        GET_TO_DA_CHOPPA,
        UPGRADED_RESCUE_GEAR,
        ROSES_ARE_RED_FALCON_IS_BLUE,
        BLACK_RESCUE_OPS,
        RED_RESCUE_OPS,
        LOOK_HOW_SHINY_IT_IS,
        HEAVY_LIFTING,
        PLAUSIBLE_DENIABILITY,
        HEAVY_LIFTING_IN_SAHARA,
        HOT_AIR_HOT_RESCUE,
        COMING_TO_TOWN,
        HANDSOME_MAN,
        VINTAGE_RIDE,
        UGH,
        FULL_UFO,
        VACUUM_CHOPPA
    }

    /// <summary>
    /// Holds one entry for each of the 22 enum values, and each id is "achievement." followed by
    /// the member name in lower case.
    /// </summary>
    private static readonly Dictionary<AchievementEnum, string> ids = new Dictionary<AchievementEnum, string>
    {
        { AchievementEnum.ACE_PILOT, "achievement.ace_pilot" },
        { AchievementEnum.TOP_GUN, "achievement.top_gun" },
        { AchievementEnum.STUNTMAN, "achievement.stuntman" },
        { AchievementEnum.PEST_CONTROL, "achievement.pest_control" },
        { AchievementEnum.FIRST_DEGREE_BURN, "achievement.first_degree_burn" },
        { AchievementEnum.MAXED_OUT_BABY, "achievement.maxed_out_baby" },
        { AchievementEnum.GET_TO_DA_CHOPPA, "achievement.get_to_da_choppa" },
        { AchievementEnum.UPGRADED_RESCUE_GEAR, "achievement.upgraded_rescue_gear" },
        { AchievementEnum.ROSES_ARE_RED_FALCON_IS_BLUE, "achievement.roses_are_red_falcon_is_blue" },
        { AchievementEnum.BLACK_RESCUE_OPS, "achievement.black_rescue_ops" },
        { AchievementEnum.RED_RESCUE_OPS, "achievement.red_rescue_ops" },
        { AchievementEnum.LOOK_HOW_SHINY_IT_IS, "achievement.look_how_shiny_it_is" },
        { AchievementEnum.HEAVY_LIFTING, "achievement.heavy_lifting" },
        { AchievementEnum.PLAUSIBLE_DENIABILITY, "achievement.plausible_deniability" },
        { AchievementEnum.HEAVY_LIFTING_IN_SAHARA, "achievement.heavy_lifting_in_sahara" },
        { AchievementEnum.HOT_AIR_HOT_RESCUE, "achievement.hot_air_hot_rescue" },
        { AchievementEnum.COMING_TO_TOWN, "achievement.coming_to_town" },
        { AchievementEnum.HANDSOME_MAN, "achievement.handsome_man" },
        { AchievementEnum.VINTAGE_RIDE, "achievement.vintage_ride" },
        { AchievementEnum.UGH, "achievement.ugh" },
        { AchievementEnum.FULL_UFO, "achievement.full_ufo" },
        { AchievementEnum.VACUUM_CHOPPA, "achievement.vacuum_choppa" },
    };

    public static void TriggerAchievement(AchievementEnum achievement)
    {
        // The indexer throws KeyNotFoundException for a value with no entry, such as an integer
        // cast to the enum beyond VACUUM_CHOPPA.
        string id = ids[achievement];
        // The lambda captures id for the log line, and success is the flag the service hands back.
        Social.ReportProgress(id, 100.0, success => Log.Debug("Achievement {0} reported: {1}", id, success));
    }
}
