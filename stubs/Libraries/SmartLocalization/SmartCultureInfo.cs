// Stands in for SmartLocalization's SmartCultureInfo: the language a LanguageManager can load.
namespace SmartLocalization
{
    /// <summary>
    /// Names a language by its code, such as "en".
    /// </summary>
    public class SmartCultureInfo
    {
        public string languageCode;

        public SmartCultureInfo(string languageCode)
        {
            this.languageCode = languageCode;
        }

        public override string ToString()
        {
            return languageCode;
        }
    }
}
