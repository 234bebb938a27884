/*
 * Shows the remaining time of the timer named timerId in the attached Text, refreshing at most
 * once every refreshRate seconds. Each refresh picks a format: the zero-time one when the timer
 * has run out and useZeroTimeFormat is on, otherwise the regular one, each read from its
 * localization key when that key is non-empty.
 */
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

public class TimerCountdown : MonoBehaviour
{
    public string timeformat = "H:mm:ss";
    public string timeformatLocalizedKey = string.Empty;

    public bool useZeroTimeFormat = false;
    public string zeroTimeFormat = string.Empty;
    public string zeroTimeFormatLocalizedKey = string.Empty;

    public float refreshRate = 0.1f;
    /// <summary>
    /// Starting at -1 makes the first Update refresh at once, since 0 is greater than -1 + 0.1.
    /// </summary>
    private float lastRefresh = -1;

    public string timerId;

    private Text text;

    // Use this for initialization
    void Start()
    {
        this.text = GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Time.time > lastRefresh + refreshRate)
        {
            var time = Timers.GetRemaining(timerId);
            string format;
            if (time <= 0 && useZeroTimeFormat)
            {
                if (!string.IsNullOrEmpty(zeroTimeFormatLocalizedKey))
                    format = LanguageManager.Instance.GetTextValue(zeroTimeFormatLocalizedKey);
                else
                    format = zeroTimeFormat;
            }
            else
            {
                if (!string.IsNullOrEmpty(timeformatLocalizedKey))
                    format = LanguageManager.Instance.GetTextValue(timeformatLocalizedKey);
                else
                    format = timeformat;
            }

            // The remaining value is read as DateTime ticks of 100 nanoseconds, so 300,000,000
            // ticks formats as 0:00:30 with H:mm:ss.
            text.text = new System.DateTime(time).ToString(format);
            lastRefresh = Time.time;
        }
    }
}
