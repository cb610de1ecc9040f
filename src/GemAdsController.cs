/*
 * Limits a rewarded-video gem reward to one claim per four hours, with a fresh chance on each new
 * day. The last claim time is saved under one key. A countdown clock, when assigned, is pointed at
 * the last claim plus four hours and signals when watching is allowed again. Ad, countdown and
 * new-day events are subscribed in Awake and dropped in OnDestroy.
 */
using System;
using System.Collections.Generic;
using I2.Loc;
using MoreMountains.Tools;
using TMPro;
using UnityEngine;
using UnityEngine.Events;


public class GemAdsController : MonoBehaviour
{
    private const int max_hours_to_watch_next_ads = 4;
    public const int max_time_to_retry = 3;
    private const string key_gem_ads = "GemAdsTime";
    [SerializeField]
    private ClockCountDownToTargetDay clockCountDown;
    private DateTime lastTimeWatchVideo;
    public DateTime LastTimeWatchVideo
    {
        get
        {
            if (! SaveLoadHandler.Exist(key_gem_ads))
            {
                // With no saved claim the time is five hours back, so the last claim plus four
                // hours has already passed and watching is allowed; this value is not saved.
                lastTimeWatchVideo = DateTime1945.Now.AddHours(-max_hours_to_watch_next_ads - 1);

            }    
            else
            {
                lastTimeWatchVideo = SaveLoadHandler.Load<DateTime>(key_gem_ads);
            }     
            return lastTimeWatchVideo;
        }
    }

    public UnityAction callBack;

    public Action OnUserCanWatchVideo = () => { };
    public Action OnWatchVideoCompleted = () => { };
    public Action OnAdsAvail = () => { };

    int retryTime = 0;
    private void Awake()
    {
        Clock.OnStartNewDay += ResetGemAds;
        if (clockCountDown != null)
            clockCountDown.OnCountDownComplete += OnCountDownComplete;
        callBack += OnWatchVideoComplete;
        IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += OnAdsLoaded;
        // A saved claim time later than now is replaced by five hours ago, so the wait never
        // exceeds four hours.
        if (LastTimeWatchVideo.Subtract(DateTime1945.Now) > TimeSpan.Zero)
        {
            SaveLoadHandler.Save(key_gem_ads, DateTime1945.Now.AddHours(-max_hours_to_watch_next_ads - 1));
        }
        if (clockCountDown != null)
        {
            clockCountDown.SetTargetDate(GetTargetDate());
        }
    }

    private void OnAdsLoaded(bool isLoaded)
    {
        if (isLoaded)
        {
            OnAdsAvail();
        }
    }

    private void OnWatchVideoComplete()
    {
        OnWatchVideoCompleted();
    }

    private void OnCountDownComplete()
    {
        OnUserCanWatchVideo();
        retryTime = 0;
    }

    private void ResetGemAds(DateTime time)
    {
        OnUserCanWatchVideo();
        retryTime = 0;
    }

    /// <summary>
    /// Records now as the last claim and restarts the clock before adding gems, so IsCanWatchVideo
    /// turns false until four hours pass or the date changes.
    /// </summary>
    public void Claim(int amountGem = 0)
    {
        lastTimeWatchVideo = DateTime1945.Now;
        SaveLoadHandler.Save(key_gem_ads, lastTimeWatchVideo);
        if (clockCountDown != null)
        {
            clockCountDown.SetTargetDate(GetTargetDate());
        }
        Singleton<GameUnitWrapper>.Instance.AddGem(amountGem);
        LogResourceManager.LogResource("source", "watch_ads", "lucky_wheel", "gem", amountGem);
        PersistentSingleton<GameStatistic>.Instance.logForServer += "Gem +" + amountGem + " lucky wheel";
        PersistentSingleton<GameStatistic>.Instance.UpdateToServer();
    }

    public bool IsCanRetry()
    {
        return retryTime < max_time_to_retry;
    }

    /// <summary>
    /// retryTime goes up on each retry and is cleared when the countdown finishes or a new day
    /// starts; with a limit of three, IsCanRetry allows retries at 0, 1 and 2.
    /// </summary>
    public void Retry()
    {
        WatchVideo();
        retryTime++;
    }

    public int GetRemainTimeToRetry()
    {
        return max_time_to_retry - retryTime;
    }

    public bool IsVideoAvail()
    {
        return Singleton<IronSourceManager>.Instance.IsVideoAdsAvailable();
    }

    public void WatchVideo()
    {
        Singleton<IronSourceManager>.Instance.ShowRewardedAds(callBack);
    }

    public bool IsCanWatchVideo()
    {
        // Either four hours have passed since the last claim, or today's date is later than that
        // claim's date: a claim at 23:00 allows another at 00:01.
        return DateTime1945.Now.Subtract(GetTargetDate()) >= TimeSpan.Zero
            || DateTime1945.Now.Date > LastTimeWatchVideo.Date;
    }

    public DateTime GetTargetDate()
    {
        return LastTimeWatchVideo.AddHours(max_hours_to_watch_next_ads);
    }

    List<GemAdsReward> lstRewardOtherRows = new List<GemAdsReward>();
    List<GemAdsReward> lstRewardRowZero = new List<GemAdsReward>();
    List<GemAdsReward> lstReward = new List<GemAdsReward>();
    public List<GemAdsReward> GetListReward()
    {
        // The list is built only while it is empty; every later call returns the cached list.
        if (lstReward.Count == 0)
        {
            var lastIndex = GemAdsDataSheet.GetDictionary().Count - 1;
            // Rows from the last index down to 1 are expanded into one entry per slot, and row 0
            // is kept apart to be interleaved.
            for (int i = lastIndex; i > 0; i--)
            {
                var number = GemAdsDataSheet.Get(i).numberOfSlot;
                for (int j = 0; j < number; j++)
                {
                    var reward = new GemAdsReward(GemAdsDataSheet.Get(i).gem, GemAdsDataSheet.Get(i).ratio);
                    lstRewardOtherRows.Add(reward);
                }    
            }
            var numberRowZero = GemAdsDataSheet.Get(0).numberOfSlot;
            for (int j = 0; j < numberRowZero; j++)
            {
                var reward = new GemAdsReward(GemAdsDataSheet.Get(0).gem, GemAdsDataSheet.Get(0).ratio);
                lstRewardRowZero.Add(reward);
            }
            var numberReward = lstRewardOtherRows.Count;
            // Each other-row entry is followed by a row-0 entry while those last. Rows 1 (2 slots,
            // A), 2 (1 slot, B) and row 0 (3 slots, Z) give B Z A Z A Z; row-0 slots beyond the
            // other rows' count are left out.
            for (int i = 0; i < numberReward; i++)
            {
                lstReward.Add(lstRewardOtherRows[i]);
                if (i < lstRewardRowZero.Count)
                {
                    lstReward.Add(lstRewardRowZero[i]);
                }    
            }
        }    
        return lstReward;
    }

    public class GemAdsReward
    {
        public int gem;
        public int ratio;
        public GemAdsReward(int gem, int ratio)
        {
            this.gem = gem;
            this.ratio = ratio;
        }
    }

    private void OnDestroy()
    {
        Clock.OnStartNewDay -= ResetGemAds;
        if (clockCountDown != null)
            clockCountDown.OnCountDownComplete -= OnCountDownComplete;
        callBack -= OnWatchVideoComplete;
        IronSourceEvents.onRewardedVideoAvailabilityChangedEvent -= OnAdsLoaded;
    }
}
