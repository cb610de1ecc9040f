using System;
using UnityEngine;

/// <summary>
/// Made by Clock. Remembers today's local date and calls Clock.StartNewDay on the first frame of a
/// new date.
/// </summary>
public class ClockTicker : MonoBehaviour
{
    private DateTime currentDay;

    void Awake()
    {
        currentDay = DateTime1945.Now.Date;
    }

    void Update()
    {
        DateTime today = DateTime1945.Now.Date;
        if (today != currentDay)
        {
            currentDay = today;
            Clock.StartNewDay();
        }
    }
}
