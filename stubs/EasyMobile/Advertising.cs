// Stand-in for Easy Mobile's Advertising module: a rewarded ad is always ready and plays to its end at once; removing ads is reported to the listeners.
using System;
using UnityEngine;

namespace EasyMobile
{
    public enum InterstitialAdNetwork { None }

    public enum RewardedAdNetwork { None }

    /// <summary>Where in the game an ad is shown; the plugin's default placement here.</summary>
    public class AdPlacement
    {
    }

    /// <summary>
    /// The plugin's ads, as static calls and events. Quitting ends the process, so a fresh world
    /// starts with no listener.
    /// </summary>
    public static class Advertising
    {
        public static event Action AdsRemoved;
        public static event Action<RewardedAdNetwork, AdPlacement> RewardedAdCompleted;

        /// <summary>Never raised: no interstitial is shown through the plugin here.</summary>
        public static event Action<InterstitialAdNetwork, AdPlacement> InterstitialAdCompleted { add { } remove { } }

        /// <summary>Never raised: every rewarded ad is watched to its end.</summary>
        public static event Action<RewardedAdNetwork, AdPlacement> RewardedAdSkipped { add { } remove { } }

        static Advertising()
        {
            Host.StaticResets += () =>
            {
                AdsRemoved = null;
                RewardedAdCompleted = null;
            };
        }

        public static bool IsRewardedAdReady()
        {
            return true;
        }

        /// <summary>The ad is watched to its end before this call returns.</summary>
        public static void ShowRewardedAd()
        {
            RewardedAdCompleted?.Invoke(RewardedAdNetwork.None, new AdPlacement());
        }

        /// <summary>Stops the ads that are not rewarded; rewarded ads stay, as the player asks for them.</summary>
        public static void RemoveAds(bool revokeConsents)
        {
            AdsRemoved?.Invoke();
        }
    }
}
