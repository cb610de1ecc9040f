/*
 * Refills energy one step at a time while it is below the natural cap. The next refill time is
 * saved under a key. Start loads it and, through CheckRefill, credits refills missed while the
 * game was closed before starting a coroutine that ticks once a second. The timer label reads the
 * public minutes and seconds fields. Each finished countdown adds energy and restarts itself until
 * the cap is reached.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MoreMountains.Tools;
using UnityEngine;

public class RefillEnergyController : Singleton<RefillEnergyController>
{
    [SerializeField]
    private int rewardIntervalMinutes = 2;
    [SerializeField]
    private int rewardIntervalHours;
    [SerializeField]
    private int rewardIntervalSeconds;
    [SerializeField]
    private int amountPlus = 1;
    private DateTime targetTime;
    public double startTimeInSecond;

    private Coroutine coroutineCountDown;
    private float timeOffset = 1f;
    public int minutes;
    public int seconds;

    void Start()
    {
        if (CheckCanCount())
        {
            GetTargetTime();
            CheckRefill();
        }
    }

    private void GetTargetTime()
    {
        if (!SaveLoadHandler.Exist("TimeRefillEnergy"))
        {
            targetTime = DateTime1945.Now.AddMinutes(rewardIntervalMinutes);
            SaveLoadHandler.Save("TimeRefillEnergy", targetTime);
        }
        else
        {
            targetTime = SaveLoadHandler.Load<DateTime>("TimeRefillEnergy");

            // A saved target more than two intervals ahead is reset to one interval. With 2 min
            // intervals, a target 5 min away gives 5 - 2 = 3 > 2, so it becomes now + 2 min.
            if (targetTime.Subtract(DateTime1945.Now.AddMinutes(rewardIntervalMinutes)) > TimeSpan.FromMinutes(rewardIntervalMinutes))
            {
                targetTime = DateTime1945.Now.AddMinutes(rewardIntervalMinutes);
                SaveLoadHandler.Save("TimeRefillEnergy", targetTime);
            }

        }
    }

    public bool CheckCanCount()
    {
        var owner = Singleton<GameUnitWrapper>.Instance;
        if (owner.Energy < GameDataInfo.MAX_ENERGY_NATURAL_INCREASE)
        {
            return true;
        }
        return false;
    }

    public void ResetTime()
    {
        // StartCoroutine needs an active object, so an inactive controller only saves the new
        // target.
        targetTime = DateTime1945.Now.Add(new TimeSpan(rewardIntervalHours, rewardIntervalMinutes, rewardIntervalSeconds));
        if (gameObject.activeInHierarchy)
        {
            StartCountDown();
        }
        SaveLoadHandler.Save("TimeRefillEnergy", targetTime);
    }

    protected void StartCountDown()
    {
        startTimeInSecond = targetTime.Subtract(DateTime1945.Now).TotalSeconds;
        // Only one countdown runs: CheckRefill may start one through ResetTime and then another.
        StopCounting();
        coroutineCountDown = StartCoroutine(CoroutineStartCountDown());
    }

    IEnumerator CoroutineStartCountDown()
    {
        while (startTimeInSecond > 0)
        {
            startTimeInSecond--;
            // startTimeInSecond is counted down here rather than recomputed from the clock: 125 s
            // becomes 124, giving minutes 2 and seconds 4.
            minutes = (int)startTimeInSecond / 60;
            seconds = (int)startTimeInSecond - minutes * 60;
            yield return new WaitForSeconds(timeOffset);
        }
        // Energy is added only below the cap, and then the countdown restarts or ends depending on
        // the new total.
        if (CheckCanCount())
            Singleton<GameUnitWrapper>.Instance.AddEnergy(amountPlus);
        if (CheckCanCount())
        {
            ResetTime();
        }
        else
        {
            StopCounting();
        }
    }

    private void CheckRefill()
    {
        var owner = Singleton<GameUnitWrapper>.Instance;
        var maxEnergy = GameDataInfo.MAX_ENERGY_NATURAL_INCREASE;
        if (owner.Energy >= maxEnergy)
        {
            ResetTime();
            return;
        }    
        if (targetTime < DateTime1945.Now)
        {
            var difference = DateTime1945.Now.Subtract(targetTime).TotalSeconds;
            int minutes = (int)difference / 60;
            int seconds = (int)difference - minutes * 60;

            // Whole intervals that have passed become energy, and the leftover sets the next wait.
            // With 2 min intervals and a target passed 5 min 20 s ago: minutes 5, seconds 20,
            // energyToAdd 2, theRest 1, so the next refill is 120 - 80 = 40 s away.
            var energyToAdd = minutes / rewardIntervalMinutes;
            var theRest = minutes - rewardIntervalMinutes * energyToAdd;
            // If the gain would pass the cap, energy is topped up only to the cap.
            if (owner.Energy + energyToAdd > maxEnergy)
            {
                if (owner.Energy < maxEnergy)
                {
                    owner.AddEnergy(maxEnergy - owner.Energy);
                    ResetTime();
                }    
                     
            }
            else
            {
                owner.AddEnergy(energyToAdd);
            }  
            if (theRest == 0 && seconds == 0)
            {
                ResetTime();
            }
            else
            {
                var secondsToNextRefill = (rewardIntervalMinutes * 60 - (theRest * 60 + seconds));
                targetTime = DateTime1945.Now.AddSeconds(secondsToNextRefill);
                StartCountDown();
            }
        }
        else
        {
            StartCountDown();
        }
    }

    public void StopCounting()
    {
        if (coroutineCountDown != null)
            StopCoroutine(coroutineCountDown);
    }
    private void OnDestroy()
    {
        StopCounting();
    }
}
