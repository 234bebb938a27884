/*
 * Abstract, serializable description of a purchasable vehicle. It holds its id, cost, rank
 * requirement, unlock and selection flags, and its Power, Armor and Ladder levels, each with a
 * separate unlocked value. Its display name, price and purchase go to the first IAPUtil found in
 * the scene, keyed by Id. Its info text comes from the localization manager. Subclasses may change
 * the upgrade ratio and the action flag.
 */
using CydeVik.Logging;
using SmartLocalization;

[System.Serializable]
public abstract class Choppa
{
    private string _name;
    
    
    /// <summary>
    /// Only Power, Armor and Ladder are set here, and all to zero; the Unlocked counterparts keep
    /// the int default of 0.
    /// </summary>
    public Choppa()
    {
        Power = 0;
        Armor = 0;
        Ladder = 0;
    }
    
    public string Id { get; protected set; }

    public string Name
    {
        get
        {
            // The scene is searched for an IAPUtil on every read, and if none exists the chained
            // call throws a NullReferenceException.
            string localizedName = UnityEngine.GameObject.FindObjectOfType<IAPUtil>().
                GetLocalizedTitle(Id);
            // When the store has no title for Id, the value given to the setter is used instead.
            if (string.IsNullOrEmpty(localizedName) == true) return _name;
            // Only the marker is removed and nothing is trimmed, so "Hawk (Choppa)" becomes "Hawk
            // " with a trailing space.
            localizedName = localizedName.Replace("(Choppa)", string.Empty);
            return localizedName;
        }
        set
        {
            _name = value;
        }
    }

    public int Cost { get; protected set; }

    public string LocalizedPriceString
    {
        get
        {
            return UnityEngine.GameObject.FindObjectOfType<IAPUtil>()
                .GetLocalizedPriceString(Id);
        }
    }

    public string Info
    {
        get
        {
            string info = LanguageManager.Instance.GetTextValue(Constants.GetChoppaInfo(Id));
            // A null lookup result is turned into an empty string, so callers never see null.
            if (string.IsNullOrEmpty(info) == true) return string.Empty;
            return info;
        }
    }

    public bool EMPVulnerable { get; set; }

    public int MinRank { get; protected set; }

    public bool DefaultChoice { get; protected set; }

    public bool Unlocked { get; set; }

    public bool Selected { get; set; }

    public int Power { get; set; }
    public int UnlockedPower { get; set; }

    public int Armor { get; set; }
    public int UnlockedArmor { get; set; }

    public int Ladder { get; set; }
    public int UnlockedLadder { get; set; }

    public bool CoinDoubler { get; set; }

    public void PurchaseAsIAP()
    {
        UnityEngine.GameObject.FindObjectOfType<IAPUtil>().PurchaseIAP(Id);
    }

    /// <summary>
    /// The base ratio is 2.0, and subclasses may override it.
    /// </summary>
    public virtual float GetUpgradeRatio()
    {
        return 2.0f;
    }
    
    public virtual bool HasAction()
    {
        return false;
    }
}
