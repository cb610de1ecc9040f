using System;

/// <summary>
/// Shows the time left to a target date that its owner sets, and raises OnCountDownComplete when
/// the date is reached.
/// </summary>
public class ClockCountDownToTargetDay : ClockSystem
{
    public Action OnCountDownComplete = () => { };

    private void Awake()
    {
        OnCompleteCountDownTime += () => OnCountDownComplete();
    }

    /// <summary>
    /// Starts counting down to targetDate, replacing any countdown already running.
    /// </summary>
    public void SetTargetDate(DateTime targetDate)
    {
        targetTime = targetDate;
        StartCountDown();
    }
}
