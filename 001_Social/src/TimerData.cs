/*
 * Serializable holder that maps timer ids to long values, starting with an empty dictionary.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

[System.Serializable]
public class TimerData
{
    public IDictionary<string, long> TimerValues { get; private set; }

    public TimerData()
    {
        this.TimerValues = new Dictionary<string, long>();
    }
}
