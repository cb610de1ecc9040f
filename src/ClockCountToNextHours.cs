/*
 * Runs a repeating reward timer on ClockSystem. The target time is saved under an Inspector-set
 * key. Each enable or new-day event loads that target and either counts down to it or fires
 * completion at once. ResetTime copies the finished target to a second key and schedules the next
 * one a fixed interval ahead.
 */
using System;
using UnityEngine;

public class ClockCountToNextHours : ClockSystem
{
    [SerializeField]
    private string KEY_LOCAL_LAST_TIME;
    [SerializeField]
    private string KEY_LOCAL_TARGET_TIME;
    [SerializeField]
    private int rewardIntervalMinutes;
    [SerializeField]
    private int rewardIntervalSeconds;
    [SerializeField]
    private int rewardIntervalHours = 4;
    private void Awake()
    {
        // Awake runs before OnEnable, so the key is set before Init first reads it.
        keyLocalTime = KEY_LOCAL_TARGET_TIME;
    }

    void OnEnable()
    {
        Clock.OnStartNewDay += OnStartNewDay;
        Init();
    }

    void GetTargetTime()
    {
        // With no saved target, the target is now, so Init treats it as complete and fires
        // completion immediately.
        if (!SaveLoadHandler.Exist(keyLocalTime))
        {
            targetTime = DateTime1945.Now;
            SaveLoadHandler.Save(keyLocalTime, targetTime);
            SaveLoadHandler.Save(KEY_LOCAL_LAST_TIME, targetTime);
        }
        else
        {
            targetTime = SaveLoadHandler.Load<DateTime>(keyLocalTime);
        }
    }


    void Init()
    {
        GetTargetTime();
        if (!IsCompleteCountDownTime())
        {
            StartCountDown();
        }    
        else
        {
            OnCompleteCountDownTime();
        }    
    }
    private void OnStartNewDay(DateTime nextDay)
    {
        Init();
    }

    public override void ResetTime()
    {
        var lastTargetTime = SaveLoadHandler.Load<DateTime>(keyLocalTime);
        SaveLoadHandler.Save(KEY_LOCAL_LAST_TIME, lastTargetTime);
        targetTime = DateTime1945.Now.Add(new TimeSpan(rewardIntervalHours, rewardIntervalMinutes, rewardIntervalSeconds));
        // StartCoroutine needs an active object, so an inactive clock only saves the target and
        // starts counting on its next OnEnable.
        if (gameObject.activeInHierarchy)
        {
            StartCountDown();
        }
        SaveLoadHandler.Save(keyLocalTime, targetTime);
    }

    void CheckRemoveState()
    {     
        if (SaveLoadHandler.Exist(KEY_LOCAL_LAST_TIME))
            if (SaveLoadHandler.Load<DateTime>(KEY_LOCAL_LAST_TIME).Date < DateTime1945.Now.Date)
            {
                RemoveKeyTime();
            }    
    }

    public void RemoveKeyTime()
    {
        Debug.Log("RemoveKeyTime");
    }
    protected void OnDisable()
    {
        Clock.OnStartNewDay -= OnStartNewDay;
        if (coroutineCountDown != null)
            StopCoroutine(coroutineCountDown);
    }
}
