using System.Collections.Generic;

/// <summary>
/// Tag and layer names, localization keys, link addresses and per-choppa settings shared by the
/// scripts.
/// </summary>
public static class Constants
{
    public const string TAG_PLAYER = "Player";
    public const string TAG_EXPLOSIVE = "Explosive";
    public const string TAG_PEOPLE = "People";
    public const string TAG_SEA = "Sea";

    /// <summary>
    /// Layer of the walls that turn a running person around.
    /// </summary>
    public const string WALL = "Wall";

    /// <summary>
    /// Localization key of the text shown when the player dies in the tutorial.
    /// </summary>
    public const string TUTORIAL_DIE = "tutorial.die";

    public const string CHOPPA_TWITTER = "https://example.com/social/twitter";
    public const string CHOPPA_FACEBOOK = "https://example.com/social/facebook";
    public const string CHOPPA_WEB = "https://example.com/";
    public const string CHOPPA_IOS_APP_URL = "https://example.com/app/ios";
    public const string CHOPPA_ANDROID_APP_URL = "https://example.com/app/android";

    /// <summary>
    /// Localization keys of the lines the talker says at random.
    /// </summary>
    public static readonly List<string> slogans = new List<string>
    {
        "talker.slogan.1",
        "talker.slogan.2",
        "talker.slogan.3",
        "talker.slogan.4",
        "talker.slogan.5"
    };

    /// <summary>
    /// Localization keys of the talker's apologies.
    /// </summary>
    public static readonly List<string> sorries = new List<string>
    {
        "talker.sorry.1",
        "talker.sorry.2",
        "talker.sorry.3",
        "talker.sorry.4"
    };

    /// <summary>
    /// Whether an EMP cannon disables each choppa, by Choppa.Id; the main menu copies these over the
    /// saved flags. Only the hot air balloon and the prehistoric choppa carry no electronics, as in
    /// their classes.
    /// </summary>
    public static readonly Dictionary<string, bool> empVulnerability = new Dictionary<string, bool>
    {
        { "starter", true },
        { "basic", true },
        { "imaginary", true },
        { "steam", true },
        { "original", true },
        { "balloon", false },
        { "rudimentary", false },
        { "military", true },
        { "redcamomilitary", true },
        { "cargo", true },
        { "desertcamocargo", true },
        { "ufo", true },
        { "fullufo", true },
        { "vacuum", true },
        { "santasled", true },
        { "goldenboy", true }
    };

    /// <summary>
    /// Localization key of a choppa's description, such as "choppa.info.starter".
    /// </summary>
    public static string GetChoppaInfo(string choppaId)
    {
        return "choppa.info." + choppaId;
    }
}
