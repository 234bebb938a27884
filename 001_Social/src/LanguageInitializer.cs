/*
 * Static start-up helper that asks LanguageManager for the "en" culture and switches to it if
 * found. Otherwise it only logs and leaves the loaded language unchanged.
 */
using SmartLocalization;
using CydeVik.Logging;

public class LanguageInitializer
{

    public static void Init()
    {
        LanguageManager languageManager = LanguageManager.Instance;
        SmartCultureInfo deviceCultureInfo = languageManager.GetCultureInfo("en");

        if (deviceCultureInfo != null)
        {
            languageManager.ChangeLanguage(deviceCultureInfo);
            Log.Debug("Selected language: {}", languageManager.CurrentlyLoadedCulture.ToString());
        }
        else
        {
            Log.Debug("The device language is not available in the current application. Loading default.");
        }
    }

}
