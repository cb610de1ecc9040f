/*
 * Starts IronSource in Start and turns its rewarded-video and interstitial events into game
 * callbacks. ShowRewardedAds stores the completion callback and clears isFinishVideo. The SDK's
 * rewarded event sets the flag, and when the ad closes, OnRewardedClosed tracks an AppsFlyer VIDEO
 * event and then runs either the completion callback or the closed listener, depending on the
 * flag. When an interstitial closes, the next one is loaded and the close is tracked as
 * FULLSCREEN. Availability changes are passed on through OnVideoAvailableChanged.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class IronSourceManager : MoreMountains.Tools.Singleton<IronSourceManager>
{
    [SerializeField]
    private string ironsource_key_android = string.Empty;
    [SerializeField]
    private string ironsource_key_ios = string.Empty;
    private const string appsflyer_video_ads_track_key = "VIDEO";
    private const string appsflyer_fullscreen_ads_track_key = "FULLSCREEN";
  
    /// <summary>
    /// Reset on each show and set by the reward event, so on close it shows whether the current ad
    /// granted its reward.
    /// </summary>
    bool isFinishVideo = false;

    /// <summary>
    /// Starts as an empty delegate, so Invoke works with no subscribers; subscribers add themselves
    /// with +=.
    /// </summary>
    public  System.Action<bool> OnVideoAvailableChanged = new System.Action<bool>(delegate (bool available) { });

   /// <summary>
   /// Neither callback is cleared after it runs, so a later close reuses it unless it is replaced.
   /// </summary>
   UnityAction RewardedCompletecallback;
    UnityAction RewardedClosedListenner;
    // Use this for initialization
    void Start()
    {
       

        IronSource.Agent.init(ironsource_key_android);
        IronSource.Agent.validateIntegration();

        IronSourceEvents.onRewardedVideoAdOpenedEvent += OnRewardedOpenEvent;
        IronSourceEvents.onRewardedVideoAdEndedEvent += OnRewardedEndEvent;
        IronSourceEvents.onRewardedVideoAdClosedEvent += OnRewardedClosed;
        IronSourceEvents.onRewardedVideoAdRewardedEvent += OnRewardedCompleted;
        IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += OnVideoAvailabilityChanged;
        IronSourceEvents.onInterstitialAdClosedEvent += OnInterstitialAdsClosed;
    }

    void OnVideoAvailabilityChanged(bool avail)
    {        
        OnVideoAvailableChanged.Invoke(avail); 
    }
    void OnRewardedOpenEvent()
    {
        Debug.Log("OnRewardedOpenEvent");
    }

    void OnRewardedEndEvent()
    {
        Debug.Log("OnRewardedEndEvent");
    }

    /// <summary>
    /// The callback chosen depends on whether OnRewardedCompleted ran before this close for the
    /// current show.
    /// </summary>
    void OnRewardedClosed()
    {
        Debug.Log("OnRewardedClosed");
        AdsAppsFlyerCloseEventTracking(appsflyer_video_ads_track_key);
        if (isFinishVideo)
        {
            // With no callback stored, the close is still tracked, but nothing else happens.
            if (RewardedCompletecallback == null)
                return;
            RewardedCompletecallback.Invoke();
        }
        else
        {
            if (RewardedClosedListenner == null)
                return; 

            RewardedClosedListenner.Invoke();
        }
    }

    void OnRewardedCompleted(IronSourcePlacement placement)
    {        
        isFinishVideo = true;
    }

    void OnInterstitialAdsClosed()
    {
        // Loading right after a close lets the next ShowInterstitialAd find an ad ready.
        IronSource.Agent.loadInterstitial();
        AdsAppsFlyerCloseEventTracking(appsflyer_fullscreen_ads_track_key);
    }

    public void ShowInterstitialAd()
    {
       
        if (!CheckCanShowInterstitialAds())
            return;
        if (IronSource.Agent.isInterstitialReady())
        {
            IronSource.Agent.showInterstitial();
        }
        else
        {

            // When no ad is ready, this only requests a load and shows nothing now; a later call
            // can show it once it has loaded.
            IronSource.Agent.loadInterstitial();
        }

    }

    


   
    public void AddRewardedClosedListenner(UnityAction callback)
    {
        RewardedClosedListenner = callback;
    }
  
    public void ShowRewardedAds(UnityAction callback)
    {

        // Returns silently when no video is available, leaving the earlier callback and flag
        // unchanged.
        if (!IsVideoAdsAvailable())
            return;
        RewardedCompletecallback = callback;
        isFinishVideo = false;
        IronSource.Agent.showRewardedVideo();
    }
    bool CheckCanShowInterstitialAds()
    {

        return true; 
     
    }
    

    public bool IsVideoAdsAvailable()
    {
        return IronSource.Agent.isRewardedVideoAvailable();

    }

    void AdsAppsFlyerCloseEventTracking(string ad_type)
    {
        Dictionary<string, string> eventValues = new Dictionary<string, string>();
        eventValues.Add("af_type", ad_type);
        AppsFlyer.trackRichEvent("af_ad_watched", eventValues);
    }

    void OnApplicationPause(bool pause)
    {
        // Passes Unity's pause state on to the SDK.
        IronSource.Agent.onApplicationPause(pause);
    }
   
   
}
