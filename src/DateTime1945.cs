/*
 * Static clock facade: Now, UTCNow and GetTimeStamp all come from TimeCheatPrevention's UTC time,
 * with Now and GetTimeStamp converted to local time; the clocks in this program read the time
 * through Now.
 */
using System;

public class DateTime1945
{
    public static DateTime UTCNow
    {
        get
        {
            return TimeCheatPrevention.GetDateTimeUTC();
        }
    }

    public static DateTime Now
    {
        get
        {
            return TimeCheatPrevention.GetDateTimeUTC().ToLocalTime();
        }
    }

    public static string GetTimeStamp()
    {
        return TimeCheatPrevention.GetDateTimeUTC().ToLocalTime().ToString();
    }

    public static DateTime ParseTimeStamp(ref string timeStamp)
    {
        return TimeCheatPrevention.ParseTimeStamp(ref timeStamp);
    }

    public static double GetSecondFromTimeStam(ref string timeStamp)
    {
        return TimeCheatPrevention.GetSecondsSinceTimeStamp(ref timeStamp);
    }

    public static bool IsDatesInSameWeek(DateTime preDate, DateTime currentDate)
    {
        if (preDate.Date == currentDate.Date)
        {
            return true;
        }

        // Weeks run Monday to Sunday, with Sunday mapped to 7 so it sorts after Saturday. Saturday
        // then the next Monday gives 6 > 1, so false. Monday then the Sunday six days later passes
        // both checks, so true.
        int preDayOfWeek = (preDate.DayOfWeek == DayOfWeek.Sunday) ? 7 : (int)preDate.DayOfWeek;
        int currentDayOfWeek = (currentDate.DayOfWeek == DayOfWeek.Sunday) ? 7 : (int)currentDate.DayOfWeek;
        if (preDayOfWeek > currentDayOfWeek)
        {
            return false;
        }
        if (currentDate.Date.Subtract(preDate.Date).Days >= Enum.GetNames(typeof(DayOfWeek)).Length)
        {
            return false;
        }
            
        return true;
    }
}
