using UnityEngine;

/// <summary>
/// Asks the player to rate the app. Significant events are counted in PlayerPrefs; once
/// InitAppirater has run (mobile only) and 5 events have been counted, the prompt is shown once.
/// </summary>
public static class AppiraterUtil
{
    private const string EVENTS_KEY = "appirater.significantEvents";
    private const string PROMPTED_KEY = "appirater.prompted";
    private const int EVENTS_UNTIL_PROMPT = 5;

    private static bool initialized = false;

    public static void InitAppirater()
    {
        initialized = true;
        PromptIfDue();
    }

    public static void SignificantAppiraterEvent()
    {
        PlayerPrefs.SetInt(EVENTS_KEY, PlayerPrefs.GetInt(EVENTS_KEY) + 1);
        PlayerPrefs.Save();
        PromptIfDue();
    }

    private static void PromptIfDue()
    {
        if (initialized && PlayerPrefs.GetInt(PROMPTED_KEY) == 0 && PlayerPrefs.GetInt(EVENTS_KEY) >= EVENTS_UNTIL_PROMPT)
        {
            PlayerPrefs.SetInt(PROMPTED_KEY, 1);
            PlayerPrefs.Save();
            Debug.Log("Enjoying the game? Please take a moment to rate it.");
        }
    }
}
