using System;

/// <summary>
/// Shows the time left to a target date given in UTC, as the events' end dates are: the trusted
/// UTC clock is counted against it, so the countdown reads the same in every time zone.
/// </summary>
public class ClockCountDownToTargetDayUseUTC : ClockSystem
{
    /// <summary>
    /// Starts counting down to targetDate (UTC), replacing any countdown already running. The
    /// countdown runs on local time, to the local moment as far ahead as targetDate is in UTC.
    /// </summary>
    public void SetTargetDate(DateTime targetDate)
    {
        targetTime = DateTime1945.Now.Add(targetDate.Subtract(DateTime1945.UTCNow));
        StartCountDown();
    }
}
