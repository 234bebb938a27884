// Stands in for SmartLocalization's LanguageManager: texts read from the game's language file,
// Localization/<code>.json beside the program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace SmartLocalization
{
    /// <summary>
    /// Loads a language file, a flat JSON object of key to text; English ("en") is loaded first.
    /// </summary>
    public class LanguageManager
    {
        private static LanguageManager instance;
        private Dictionary<string, string> texts = new Dictionary<string, string>();

        public static LanguageManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new LanguageManager();
                    SmartCultureInfo english = instance.GetCultureInfo("en");
                    if (english != null)
                        instance.ChangeLanguage(english);
                }
                return instance;
            }
        }

        public SmartCultureInfo CurrentlyLoadedCulture { get; private set; }

        /// <summary>
        /// Null when the game has no language file for this code.
        /// </summary>
        public SmartCultureInfo GetCultureInfo(string languageCode)
        {
            return File.Exists(FilePath(languageCode)) ? new SmartCultureInfo(languageCode) : null;
        }

        public void ChangeLanguage(SmartCultureInfo cultureInfo)
        {
            texts = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath(cultureInfo.languageCode)));
            CurrentlyLoadedCulture = cultureInfo;
        }

        /// <summary>
        /// Null for a key the language file lacks, as the callers that check the result expect.
        /// </summary>
        public string GetTextValue(string key)
        {
            string text;
            texts.TryGetValue(key, out text);
            return text;
        }

        private static string FilePath(string languageCode)
        {
            return Path.Combine(AppContext.BaseDirectory, "Localization", languageCode + ".json");
        }
    }
}
