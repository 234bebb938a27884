using System;
using System.CodeDom;
using SmartLocalization;

[Serializable]
public abstract class Mission {
    protected string missionText;
    protected string rewardText;

    public Mission() {
        difficulty = MissionDifficulty.EASY;
    }

    public int RewardCoins { get; protected set; }

    /// <summary>If true, the mission has been satisfied and the player may claim the reward</summary>
    public bool Completed { get; protected set; }

    public MissionDifficulty difficulty { get; protected set; }

    /// <summary>Called when a person has been saved succesfully</summary>
    public virtual bool OnPersonSave() {
        return false;
    }

    public abstract bool OnMissionEvent(MissionEvent missionEvent);

    /// <summary>A value between 0.0f and 1.0f.</summary>
    public virtual float Progress {
        get { return Completed ? 1.0f : 0f; }
        set {  }
    }

    public virtual string MissionText {
        get { return ToUpper(missionText); }
    }

    public virtual string RewardText {
        get { return ToUpper(rewardText); }
    }

    public virtual string ProgressText {
        // Progress 0.5 shows "50"; values are rounded, not truncated.
        get { return Math.Round(Progress*100).ToString(); }
        set {
            
        }
    }

    /// <remarks>DOTextmeshPro has an option to make all words uppercase. It doesn't
    /// seem to look any different so I put in this little hack, too lazy
    /// to dig any deeper</remarks>
    private string ToUpper(string inputString) {
        // Upper-cases each char with the current culture; a null text throws here.
        string outputString = string.Empty;
        foreach (var c in inputString) {
            outputString += Char.ToUpper(c);
        }
        return outputString;
    }

    public virtual bool IsEnabled() {
        return true;
    }

    protected string BuildMissionText(string localizedKey, string replaceValue) {
        string value = LanguageManager.Instance.GetTextValue(localizedKey);
        // Every "{}" in the localized text is replaced, so a text with two slots gets the same
        // value twice.
        return value.Replace("{}", replaceValue);
    }
}
