using System;

/// <summary>
/// The trusted clock behind DateTime1945. Time stamps are local times written with
/// DateTime.ToString(), as DateTime1945.GetTimeStamp makes them.
/// </summary>
public static class TimeCheatPrevention
{
    /// <summary>
    /// The current UTC time as the game server tells it, not the device's own clock.
    /// </summary>
    public static DateTime GetDateTimeUTC()
    {
        return GameServer.UtcNow();
    }

    /// <summary>
    /// Reads a time stamp back as local time. A stamp that cannot be read is replaced by a stamp of
    /// now, and now is returned.
    /// </summary>
    public static DateTime ParseTimeStamp(ref string timeStamp)
    {
        DateTime result;
        if (!DateTime.TryParse(timeStamp, out result))
        {
            result = GetDateTimeUTC().ToLocalTime();
            timeStamp = result.ToString();
        }
        return result;
    }

    /// <summary>
    /// Seconds from the time stamp until now; negative for a stamp in the future.
    /// </summary>
    public static double GetSecondsSinceTimeStamp(ref string timeStamp)
    {
        DateTime stamp = ParseTimeStamp(ref timeStamp);
        return GetDateTimeUTC().ToLocalTime().Subtract(stamp).TotalSeconds;
    }
}
