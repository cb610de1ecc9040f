using System;
using UnityEngine;

/// <summary>
/// Tells listeners when the local date (DateTime1945.Now) changes while the game runs. The first
/// listener creates a hidden ClockTicker that checks the date every frame and lives across scenes.
/// </summary>
public static class Clock
{
    private static Action<DateTime> onStartNewDay;
    private static ClockTicker ticker;

    /// <summary>
    /// Raised once when a new day starts, with the end of that day (GetTheNextDay), which
    /// listeners such as ShopHandler keep as the expiry of the day's offers.
    /// </summary>
    public static event Action<DateTime> OnStartNewDay
    {
        add
        {
            onStartNewDay += value;
            if (ticker == null)
            {
                GameObject go = new GameObject("Clock");
                go.hideFlags = HideFlags.HideAndDontSave;
                UnityEngine.Object.DontDestroyOnLoad(go);
                ticker = go.AddComponent<ClockTicker>();
            }
        }
        remove
        {
            onStartNewDay -= value;
        }
    }

    /// <summary>
    /// Midnight at the start of tomorrow, local time.
    /// </summary>
    public static DateTime GetTheNextDay()
    {
        return DateTime1945.Now.Date.AddDays(1);
    }

    /// <summary>
    /// Called by the ticker when it sees the date change.
    /// </summary>
    public static void StartNewDay()
    {
        if (onStartNewDay != null)
        {
            onStartNewDay(GetTheNextDay());
        }
    }
}
