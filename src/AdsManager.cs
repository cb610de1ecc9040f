/*
 * Wraps EasyMobile advertising for the game. Start subscribes handlers to the SDK's rewarded,
 * interstitial and ads-removed events and creates the two UnityEvents; OnDestroy unsubscribes the
 * same handlers. Callers register one completion or closed callback, through ShowVideoAds or the
 * Add methods. When a rewarded ad completes or is skipped, the handler first sends an AppsFlyer
 * "af_ad_watched" event tagged VIDEO and then fires the matching UnityEvent. A finished
 * interstitial is only logged and tracked as FULLSCREEN. Because the events are created in Start,
 * callbacks can only be registered after Start has run.
 */
using UnityEngine;
using UnityEngine.Events;

public class AdsManager : MoreMountains.Tools.Singleton<AdsManager>
{
  

    /// <summary>
    /// Sent as the af_type value for rewarded ads, while the next constant tags interstitials, so
    /// both kinds share one AppsFlyer event name.
    /// </summary>
    private const string appsflyer_video_ads_track_key = "VIDEO";
    private const string appsflyer_fullscreen_ads_track_key = "FULLSCREEN";

    /// <summary>
    /// Each event holds at most one listener, because the Add methods clear it before adding.
    /// </summary>
    UnityEvent VideoCompletedEvent;
    UnityEvent VideoClosedEvent;
    // Use this for initialization
    void Start()
    {
        // Every handler added here is removed in OnDestroy, so keep the two lists matched.
        EasyMobile.Advertising.AdsRemoved += AdsRemovedHandler;
        EasyMobile.Advertising.InterstitialAdCompleted += InterstitialAdCompletedHandler;
        EasyMobile.Advertising.RewardedAdCompleted += RewardedAdCompletedHandler;
        EasyMobile.Advertising.RewardedAdSkipped += RewardedAdSkippedHandler;
        VideoCompletedEvent = new UnityEvent();
        VideoClosedEvent = new UnityEvent();
    }

    void InterstitialAdCompletedHandler(EasyMobile.InterstitialAdNetwork network, EasyMobile.AdPlacement placement)
    {
        Debug.Log("Interstitial Completed");
        AdsAppsFlyerCloseEventTracking(appsflyer_fullscreen_ads_track_key);
    }
    void AdsRemovedHandler()
    {
        Debug.Log("Ads Removed");
    }
    void RewardedAdSkippedHandler(EasyMobile.RewardedAdNetwork network, EasyMobile.AdPlacement placement)
    {
        AdsAppsFlyerCloseEventTracking(appsflyer_video_ads_track_key);
        VideoClosedEvent.Invoke();
    }
    void RewardedAdCompletedHandler(EasyMobile.RewardedAdNetwork network, EasyMobile.AdPlacement placement)
    {
        AdsAppsFlyerCloseEventTracking(appsflyer_video_ads_track_key);
        VideoCompletedEvent.Invoke();
    }
    /// <summary>
    /// Show video ads with callback when player finish watch ad
    /// </summary>
    /// <param name="callback"></param>
    public void ShowVideoAds(UnityAction callback)
    {
        // With no rewarded ad loaded, the callback is never stored, so it will not run for this
        // request.
        if (!EasyMobile.Advertising.IsRewardedAdReady())
        {
            Debug.LogError("Cannot Load Video Ads");
            return;
        }
        // The listener is attached before the ad is shown, so a completion raised by the SDK finds
        // it in place; it replaces any earlier callback.
        AddRewardedCompleteListenner(callback);
        EasyMobile.Advertising.ShowRewardedAd();
    }
    public void ShowFullscreenAds()
    {
        
    }
    public void AddRewardedCompleteListenner(UnityAction callback)
    {
        // Clearing first makes a new call replace the previous callback instead of stacking, so
        // only the latest caller is rewarded.
        VideoCompletedEvent.RemoveAllListeners();
        VideoCompletedEvent.AddListener(callback);
    }
    public void AddRewardedClosedListenner(UnityAction callback)
    {
        VideoClosedEvent.RemoveAllListeners();
        VideoClosedEvent.AddListener(callback);
    }
    bool CheckCanShowInterstitialAds()
    {
        return false; 
    }

    public void RemoveAds()
    {
        EasyMobile.Advertising.RemoveAds(false);
    }

    /// <summary>
    /// Builds a one-entry dictionary, such as af_type=VIDEO, and sends it under "af_ad_watched".
    /// </summary>
    void AdsAppsFlyerCloseEventTracking(string ad_type)
    {
        System.Collections.Generic.Dictionary<string, string> eventValues = new System.Collections.Generic.Dictionary<string, string>();
        eventValues.Add("af_type", ad_type);
        AppsFlyer.trackRichEvent("af_ad_watched", eventValues);
    }

    public bool IsVideoAdsAvailable()
    {
        return EasyMobile.Advertising.IsRewardedAdReady();
    }

    private void OnDestroy()
    {
        EasyMobile.Advertising.RewardedAdCompleted -= RewardedAdCompletedHandler;
        EasyMobile.Advertising.RewardedAdSkipped -= RewardedAdSkippedHandler;
        EasyMobile.Advertising.InterstitialAdCompleted -= InterstitialAdCompletedHandler;
        EasyMobile.Advertising.AdsRemoved -= AdsRemovedHandler;
    }
}
