// Stands in for the ad network behind AdManager: no ad is shown; an interstitial closes at once and
// a rewarded video reports at once whether it was watched to the end.
using System;
using UnityEngine;

namespace AdNetwork
{
    /// <summary>
    /// Interstitials close at once. A rewarded video is always available and finishes, unless a
    /// test calls SetRewardedVideoFinishes(false).
    /// </summary>
    public static class Ads
    {
        private static bool rewardedVideoFinishes = true;

        /// <summary>
        /// Counts the interstitials shown, so a test can see whether one was shown.
        /// </summary>
        public static int InterstitialsShown { get; private set; }

        /// <summary>
        /// For tests: false makes every later rewarded video report that it was not finished.
        /// </summary>
        public static void SetRewardedVideoFinishes(bool finishes)
        {
            rewardedVideoFinishes = finishes;
        }

        public static void ShowInterstitial(Action closed)
        {
            InterstitialsShown++;
            Debug.Log("Ads: interstitial shown and closed");
            if (closed != null)
                closed();
        }

        public static bool IsRewardedVideoReady()
        {
            return true;
        }

        public static void ShowRewardedVideo(Action<bool> closed)
        {
            Debug.Log("Ads: rewarded video shown, finished: " + rewardedVideoFinishes);
            if (closed != null)
                closed(rewardedVideoFinishes);
        }
    }
}
