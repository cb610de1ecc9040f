using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Shows the time left to a target date given in UTC, as the events' end dates are: the trusted
/// UTC clock is counted against it, so the countdown reads the same in every time zone.
/// </summary>
public class ClockCountDownToTargetDayUseUTC : ClockSystem
{
    /// <summary>
    /// Starts counting down to targetDate (UTC), replacing any countdown already running.
    /// </summary>
    public void SetTargetDate(DateTime targetDate)
    {
        targetTime = targetDate;
        startTimeInSecond = targetTime.Subtract(DateTime1945.UTCNow).TotalSeconds;
        if (coroutineCountDown != null)
        {
            StopCoroutine(coroutineCountDown);
        }
        coroutineCountDown = StartCoroutine(CoroutineStartCountDownUTC());
    }

    private IEnumerator CoroutineStartCountDownUTC()
    {
        timer = targetTime.Subtract(DateTime1945.UTCNow);
        while (timer > TimeSpan.Zero)
        {
            timerOnString = string.Format(textTimeFormat, timer.Hours, timer.Minutes, timer.Seconds);
            txtTimer.SetText(timerOnString);
            yield return new WaitForSeconds(timeOffset);
            timer = targetTime.Subtract(DateTime1945.UTCNow);
        }
        OnCompleteCountDownTime();
    }
}
