/*
 * Adds StartOfWeek, which returns midnight of the latest given weekday on or before a date.
 */
using System;
using UnityEngine;

public static class DateTimeExtensions
{
    public static DateTime StartOfWeek(this DateTime dt, DayOfWeek startOfWeek)
    {
        // Wednesday with a Monday start gives diff 2, and Sunday gives (7 - 1) % 7 = 6.
        int diff = (7 + (dt.DayOfWeek - startOfWeek)) % 7;
        return dt.AddDays(-1 * diff).Date;
    }
}
