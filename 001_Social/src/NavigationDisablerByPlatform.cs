using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// Since selected items are highlighted and IOS and Android are not desktop platforms
// we need to set the highlight to normal on these platforms. Hence this class.
public class NavigationDisablerByPlatform : MonoBehaviour
{
    public Selectable[] buttons;
    
    public List<RuntimePlatform> platforms = new List<RuntimePlatform>()
    {
        RuntimePlatform.Android,
        RuntimePlatform.IPhonePlayer
    };

    /// <summary>
    /// Only the highlighted trigger is repointed, so on the listed platforms a selected button
    /// animates as normal.
    /// </summary>
    private void Start()
    {
        if (platforms.Contains(Application.platform))
        {
            foreach(Selectable button in buttons)
            {
                // Assumes the Selectables use animation transitions; other transition modes ignore
                // these trigger names.
                button.animationTriggers.highlightedTrigger = button.animationTriggers.normalTrigger;
            }
        }
    }
}
