/// <summary>
/// Event names sent with Analytics.CustomEvent from more than one place.
/// </summary>
public static class AnalyticsEvents
{
    public const string WATCH_AD = "watchAd";
    public const string START_OVER = "startOver";
    public const string SHARE_VIDEO = "shareVideo";
}
