using System;
using AdNetwork;
using CydeVik.Logging;
using CydeVik.Promotion;
using UnityEngine;

/// <summary>
/// Interstitial and rewarded video ads. Each level end counts one on two counters, which start at
/// the initial values of the promotion data's interstitial settings: when the first reaches
/// adInterval the ad network's interstitial is shown, and when the second reaches
/// proprietaryAdInterval our own ad, the cross-promotion dialog, takes its turn. A counter goes back
/// to zero when its ad is shown, and an interval of 0 turns that ad off. The counters are static, so
/// they last across scenes.
/// </summary>
public class AdManager : MonoBehaviour
{
    private static bool countersStarted;
    private static int adCounter;
    private static int proprietaryCounter;

    public void IncrementInterstitialCounter()
    {
        StartCounters(GetSettings());
        adCounter++;
        proprietaryCounter++;
    }

    /// <summary>
    /// onDone runs after the interstitial closes, or at once when none is due.
    /// </summary>
    public void ShowInterstitialIfNeeded(Action onDone = null)
    {
        InterstitialSettings settings = GetSettings();
        StartCounters(settings);

        if (settings != null && settings.adInterval > 0 && adCounter >= settings.adInterval)
        {
            adCounter = 0;
            Log.Debug("AdManager: showing interstitial");
            Ads.ShowInterstitial(() =>
            {
                if (onDone != null)
                    onDone();
            });
            return;
        }

        if (onDone != null)
            onDone();
    }

    /// <summary>
    /// True when our own ad is due; the turn is then taken and the counter starts over.
    /// </summary>
    public bool TakeProprietaryAdTurn()
    {
        InterstitialSettings settings = GetSettings();
        StartCounters(settings);

        if (settings != null && settings.proprietaryAdInterval > 0 && proprietaryCounter >= settings.proprietaryAdInterval)
        {
            proprietaryCounter = 0;
            return true;
        }

        return false;
    }

    public bool IsRewardedVideoAvailable()
    {
        return Ads.IsRewardedVideoReady();
    }

    /// <summary>
    /// adFinished gets true only when the video was watched to the end.
    /// </summary>
    public void ShowRewardedVideo(Action<bool> adFinished)
    {
        Ads.ShowRewardedVideo((finished) =>
        {
            Log.Debug("AdManager: rewarded video finished {0}", finished);
            adFinished(finished);
        });
    }

    private static InterstitialSettings GetSettings()
    {
        PromotionManager promotionManager = FindObjectOfType<PromotionManager>();
        if (promotionManager == null)
            return null;

        PromotionData data = promotionManager.GetPromotionData();
        return data == null ? null : data.interstitialSettings;
    }

    /// <summary>
    /// The counters take their initial values from the first settings seen.
    /// </summary>
    private static void StartCounters(InterstitialSettings settings)
    {
        if (countersStarted || settings == null)
            return;

        adCounter = settings.initialAdCounterValue;
        proprietaryCounter = settings.initialProprietaryCounterValue;
        countersStarted = true;
    }
}
