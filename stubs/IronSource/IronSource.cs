// Stand-in for the ironSource mediation SDK (IronSource.Agent, IronSourceEvents, IronSourcePlacement): a rewarded video is always available and showing it rewards and closes at once; an interstitial is ready and closes.
using System;
using UnityEngine;

/// <summary>
/// The SDK's entry point: IronSource.Agent takes the game's calls. There is no ad network here, so
/// every video plays to its end at once, and an interstitial is shown and closed at once; once
/// shown it must be loaded again before the next one is ready.
/// </summary>
public class IronSource
{
    static readonly IronSource agent = new IronSource();

    bool interstitialReady = true;

    static IronSource()
    {
        Host.StaticResets += () => agent.interstitialReady = true;
    }

    public static IronSource Agent
    {
        get { return agent; }
    }

    public void init(string appKey)
    {
    }

    public void validateIntegration()
    {
    }

    public void onApplicationPause(bool isPaused)
    {
    }

    public bool isRewardedVideoAvailable()
    {
        return true;
    }

    /// <summary>
    /// The video opens, plays to its end, earns the reward of the default placement and closes,
    /// all before this call returns.
    /// </summary>
    public void showRewardedVideo()
    {
        IronSourceEvents.RaiseRewardedVideoShown(new IronSourcePlacement());
    }

    public void loadInterstitial()
    {
        interstitialReady = true;
    }

    public bool isInterstitialReady()
    {
        return interstitialReady;
    }

    /// <summary>
    /// Shows the loaded interstitial, which the player closes at once; nothing is ready after it
    /// until the next load.
    /// </summary>
    public void showInterstitial()
    {
        if (!interstitialReady)
            return;
        interstitialReady = false;
        IronSourceEvents.RaiseInterstitialClosed();
    }
}

/// <summary>
/// The SDK's callbacks, as static events. Quitting ends the process, so a fresh world starts with
/// no subscriber.
/// </summary>
public static class IronSourceEvents
{
    public static event Action onRewardedVideoAdOpenedEvent;
    public static event Action onRewardedVideoAdEndedEvent;
    public static event Action onRewardedVideoAdClosedEvent;
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static event Action onInterstitialAdClosedEvent;

    /// <summary>Never raised: a rewarded video is always available.</summary>
    public static event Action<bool> onRewardedVideoAvailabilityChangedEvent { add { } remove { } }

    static IronSourceEvents()
    {
        Host.StaticResets += () =>
        {
            onRewardedVideoAdOpenedEvent = null;
            onRewardedVideoAdEndedEvent = null;
            onRewardedVideoAdClosedEvent = null;
            onRewardedVideoAdRewardedEvent = null;
            onInterstitialAdClosedEvent = null;
        };
    }

    internal static void RaiseRewardedVideoShown(IronSourcePlacement placement)
    {
        onRewardedVideoAdOpenedEvent?.Invoke();
        onRewardedVideoAdEndedEvent?.Invoke();
        onRewardedVideoAdRewardedEvent?.Invoke(placement);
        onRewardedVideoAdClosedEvent?.Invoke();
    }

    internal static void RaiseInterstitialClosed()
    {
        onInterstitialAdClosedEvent?.Invoke();
    }
}

/// <summary>The placement a rewarded video was shown for; here always the default one.</summary>
public class IronSourcePlacement
{
}
