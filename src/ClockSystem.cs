/*
 * Base countdown clock: a subclass sets keyLocalTime and targetTime, then StartCountDown runs a
 * coroutine that redraws the label about once a second until the target passes and then invokes
 * OnCompleteCountDownTime. Starting a new countdown stops the one already running.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class ClockSystem : MonoBehaviour
{
    [SerializeField]
    protected TextMeshProUGUI txtTimer;
    public string textTimeFormat = "{0:00}:{1:00}:{2:00}";
    protected double startTimeInSecond;
    protected DateTime targetTime;
    protected TimeSpan timer;
    /// <summary>
    /// Starts as an empty delegate, so invoking it needs no null check.
    /// </summary>
    public Action OnCompleteCountDownTime = () => { };
    protected Coroutine coroutineCountDown;
    protected string timerOnString;
    protected string keyLocalTime;
    protected float timeOffset = 1f;

    protected void GetTargetTime()
    {
        if (!SaveLoadHandler.Exist(keyLocalTime))
        {
            targetTime = DateTime1945.Now;
            SaveLoadHandler.Save(keyLocalTime, targetTime);
        }
        else
        {
            targetTime = SaveLoadHandler.Load<DateTime>(keyLocalTime);
        }
    }

    public bool IsCompleteCountDownTime()
    {
        if (targetTime <= DateTime1945.Now)
        {
            return true;
        }    
        return false;
    }

    protected void StartCountDown()
    {
        startTimeInSecond = targetTime.Subtract(DateTime1945.Now).TotalSeconds;
        if (coroutineCountDown != null)
            StopCoroutine(coroutineCountDown);
        coroutineCountDown = StartCoroutine(CoroutineStartCountDown());
    }
 
    protected IEnumerator CoroutineStartCountDown()
    {
        // Remaining time is recomputed from the clock on each tick rather than decremented, so
        // late ticks do not make it drift.
        timer = targetTime.Subtract(DateTime1945.Now);
        while (timer > TimeSpan.Zero)
        {
            // TimeSpan.Hours leaves out whole days, so 26 h 5 min 9 s shows as 02:05:09.
            timerOnString = string.Format(textTimeFormat, timer.Hours, timer.Minutes, timer.Seconds);
            txtTimer.SetText(timerOnString);
            yield return new WaitForSeconds(timeOffset);
            timer = targetTime.Subtract(DateTime1945.Now);
        }
        OnCompleteCountDownTime();
    }

    public virtual void ResetTime()
    {

    }
}
