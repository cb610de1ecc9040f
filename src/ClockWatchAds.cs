/*
 * Tracks when the next ad reward is allowed. The time is saved under a key, cached in memory and
 * read lazily the first time it is needed. WatchAdsComplete pushes it a fixed interval past now,
 * and CanGetRewardNow checks whether it has passed.
 */
using System;
using UnityEngine;

public class ClockWatchAds : MonoBehaviour
{
    [SerializeField]
    private string keyNextRewardTime = string.Empty;
    private DateTime _nextRewardTime;
    private DateTime defaultDateTime = new DateTime(2018, 6, 12);
    public int rewardIntervalHours;
    public int rewardIntervalMinutes = 30;
    public int rewardIntervalSeconds;

    private DateTime NextRewardTime
    {
        get
        {
            // An unset DateTime is earlier than the threshold, so the first read loads from
            // storage; a missing key yields now, so a reward is available at once.
            if (_nextRewardTime < defaultDateTime)
            {
                _nextRewardTime = GetNextRewardTime();
            }
            return _nextRewardTime;
        }
    }

    public TimeSpan TimeUntilReward
    {
        get
        {
            return NextRewardTime.Subtract(DateTime1945.Now);
        }
    }

    public void WatchAdsComplete()
    {
        ResetNextRewardTime();
    }

    public void SetTimeInterval(DateTime time)
    {
        // Only the hour, minute and second parts of the gap are kept, so whole days in it are
        // dropped.
        rewardIntervalHours = time.Subtract(DateTime1945.Now).Hours;
        rewardIntervalMinutes = time.Subtract(DateTime1945.Now).Minutes;
        rewardIntervalSeconds = time.Subtract(DateTime1945.Now).Seconds;
    }

    public bool CanGetRewardNow()
    {
        return TimeUntilReward <= TimeSpan.Zero;
    }

    private void ResetNextRewardTime()
    {
        var time = DateTime1945.Now.Add(new TimeSpan(rewardIntervalHours, rewardIntervalMinutes, rewardIntervalSeconds));
        _nextRewardTime = time;
        SaveLoadHandler.Save(keyNextRewardTime, time);
    }

    private DateTime GetNextRewardTime()
    {
        if (! SaveLoadHandler.Exist(keyNextRewardTime))
        {
            return DateTime1945.Now;
        }
        return SaveLoadHandler.Load<DateTime>(keyNextRewardTime);
    }
}
