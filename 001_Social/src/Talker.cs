/*
 * Shows a random localized line from Constants.slogans or Constants.sorries in the child Text,
 * then clears it when a countdown runs out. SaySlogan and SaySorry set the text and the countdown,
 * and Update lowers the countdown by frame time and empties the text once it reaches zero.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class Talker : MonoBehaviour
{
    private Text talkerText;
    float time;

    // Use this for initialization
    void Start()
    {
        talkerText = GetComponentInChildren<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        if (time > 0) time -= Time.deltaTime;
        else if (talkerText.text != null)
            talkerText.text = string.Empty;


        if (Debug.isDebugBuild && Input.GetKeyDown(KeyCode.T))
        {
            this.SaySlogan();
        }
    }

    public void SaySlogan()
    {
        var slogan = Constants.slogans[UnityEngine.Random.Range(0, Constants.slogans.Count)];
        slogan = LanguageManager.Instance.GetTextValue(slogan);
        talkerText.text = slogan;
        // Display time grows with text length at six characters per second, so a 30-character
        // slogan stays for 5 seconds.
        time = 1f * (slogan.Length/6f);
    }

    internal void SaySorry()
    {
        var sorry = Constants.sorries[UnityEngine.Random.Range(0, Constants.sorries.Count)];
        sorry = LanguageManager.Instance.GetTextValue(sorry);
        talkerText.text = sorry;
        time = 1f * (sorry.Length / 6f);
    }
}
