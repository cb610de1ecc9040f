/*
 * Drives countdown, ad cooldown, energy-refill and lucky-wheel components against a clock the
 * tests move by hand. At points GameServer.UtcNow at a lambda over the static now, and Pass moves
 * now one second before each Host.Step, so components see wall time and frames advance together.
 * Components are built on inactive objects, wired by Host.Set, then activated, so their startup
 * already sees the keys and text fields. Assertions read the shown text, keys saved through
 * SaveLoadHandler and event counters; after each Host.Reset the tests pin the clock again.
 */
using System;
using TMPro;
using UnityEngine;
using Xunit;

public class ClockEnergyTests : GameTest
{
    /// <summary>
    /// The local moment the clock reports; it is a static field so the lambda set in At reads its
    /// latest value, letting Pass move time without replacing GameServer.UtcNow.
    /// </summary>
    static DateTime now;

    /// <summary>The game's trusted clock at a local time.</summary>
    static void At(DateTime local)
    {
        now = local;
        // The lambda captures the field, not the argument, and converts to UTC on every read.
        GameServer.UtcNow = () => now.ToUniversalTime();
    }

    /// <summary>Seconds pass on the game's clock, one frame a second.</summary>
    static void Pass(int seconds)
    {
        for (int i = 0; i < seconds; i++)
        {
            // Time moves before the frame, so each step sees the new second: Pass(2) from 23:59:59
            // runs frames at 00:00:00 and 00:00:01.
            now = now.AddSeconds(1);
            Host.Step(1f);
        }
    }

    /// <summary>
    /// Builds a next-hours clock on an inactive object so the text and both save keys are in place
    /// before activation runs its startup. The completion handler is attached before activation
    /// too, which is how a key with nothing saved has already completed once when this returns.
    /// </summary>
    static ClockCountToNextHours BuildNextHours(string key, out TextMeshProUGUI text, Action onComplete)
    {
        var go = new GameObject("Clock " + key);
        go.SetActive(false);
        var clock = go.AddComponent<ClockCountToNextHours>();
        text = go.AddComponent<TextMeshProUGUI>();
        Host.Set(clock, "txtTimer", text);
        Host.Set(clock, "KEY_LOCAL_TARGET_TIME", key);
        Host.Set(clock, "KEY_LOCAL_LAST_TIME", key + "Last");
        clock.OnCompleteCountDownTime += onComplete;
        go.SetActive(true);
        return clock;
    }

    static int Energy { get { return GameUnitWrapper.Instance.Energy; } }

    static void EnergyAt(int energy)
    {
        // Sets Energy to the given value by subtracting the difference; from 95, EnergyAt(90)
        // subtracts 5.
        GameUnitWrapper.Instance.MinusEnergy(Energy - energy);
    }

    [Fact]
    public void CountdownReadsItsKeyShowsEachSecondAndCompletes()
    {
        At(new DateTime(2026, 12, 16, 10, 0, 0));
        // A target one day and two hours ahead is shown as 02:00:00, so the text leaves out whole
        // days.
        SaveLoadHandler.Save("Long", now.AddDays(1).AddHours(2));
        SaveLoadHandler.Save("Short", now.AddSeconds(2));
        int longDone = 0, shortDone = 0, firstDone = 0;
        BuildNextHours("Long", out var longText, () => longDone++);
        BuildNextHours("Short", out var shortText, () => shortDone++);
        // First has nothing saved: the asserts show it completes once while being built and saves
        // the current time under its key.
        BuildNextHours("First", out _, () => firstDone++);

        Assert.Equal("02:00:00", longText.text);
        Assert.Equal("00:00:02", shortText.text);
        Assert.Equal(1, firstDone);
        Assert.Equal(now, SaveLoadHandler.Load<DateTime>("First"));
        Pass(1);
        Assert.Equal("01:59:59", longText.text);
        Assert.Equal("00:00:01", shortText.text);
        // Four seconds have now passed against Short's two-second target; the counts 0, 1, 1 show
        // it completes once, not on every later frame.
        Pass(3);
        Assert.Equal(new[] { 0, 1, 1 }, new[] { longDone, shortDone, firstDone });
    }

    [Fact]
    public void FourHourClockRestartsKeepsTheLastTargetAndRunsAcrossANewDay()
    {
        At(new DateTime(2026, 12, 16, 21, 0, 0));
        int done = 0;
        var clock = BuildNextHours("Wheel", out var text, () => done++);
        var first = now;
        Assert.Equal(1, done);

        Pass(5);
        // After five seconds the restart saves the old target under WheelLast and a new one four
        // hours ahead: 21:00:05 plus four hours is 01:00:05 the next day.
        clock.ResetTime();
        Assert.Equal(first, SaveLoadHandler.Load<DateTime>("WheelLast"));
        Assert.Equal(now.AddHours(4), SaveLoadHandler.Load<DateTime>("Wheel"));
        Assert.Equal("04:00:00", text.text);

        At(new DateTime(2026, 12, 16, 23, 59, 59));
        Pass(2);
        // At 00:00:01 the 01:00:05 target is 1:00:04 away, so crossing midnight keeps counting to
        // the same target.
        Assert.Equal("01:00:04", text.text);
        At(new DateTime(2026, 12, 17, 1, 0, 3));
        // 01:00:03 plus four seconds passes 01:00:05, giving the second completion.
        Pass(4);
        Assert.Equal(2, done);

        At(new DateTime(2026, 12, 17, 23, 59, 59));
        // Two seconds across the following midnight raise a third completion with no ResetTime
        // call in between.
        Pass(2);
        Assert.Equal(3, done);
    }

    [Fact]
    public void AdCooldownWaitsItsIntervalAfterEachAd()
    {
        At(new DateTime(2026, 12, 16, 10, 0, 0));
        var go = new GameObject("Ads");
        go.SetActive(false);
        var ads = go.AddComponent<ClockWatchAds>();
        Host.Set(ads, "keyNextRewardTime", "NextAds");
        go.SetActive(true);
        Assert.True(ads.CanGetRewardNow());

        ads.WatchAdsComplete();
        Assert.False(ads.CanGetRewardNow());
        Assert.Equal(TimeSpan.FromMinutes(30), ads.TimeUntilReward);
        Assert.Equal(now.AddMinutes(30), SaveLoadHandler.Load<DateTime>("NextAds"));
        // Reaching the saved time exactly makes the reward available again, so the boundary counts
        // as reached.
        At(now.AddMinutes(30));
        Assert.True(ads.CanGetRewardNow());

        // From 10:30 the passed moment is more than a day away, yet the wait asserted after the
        // next ad is 3:00:20.
        ads.SetTimeInterval(now.AddDays(1).AddHours(3).AddSeconds(20));
        ads.WatchAdsComplete();
        Assert.Equal(new TimeSpan(3, 0, 20), ads.TimeUntilReward);
    }

    [Fact]
    public void EnergyRefillCreditsTimeAwayCountsDownAndStopsAtFull()
    {
        At(new DateTime(2026, 12, 16, 10, 0, 0));
        EnergyAt(90);
        // The asserts fit a two-minute step: 330 seconds away credits two energies for 240 s and
        // leaves 30 s of the third, shown as 0:29 after the first frame.
        SaveLoadHandler.Save("TimeRefillEnergy", now.AddSeconds(-330));
        var refill = RefillEnergyController.Instance;
        Host.Step(1f);
        Assert.Equal(92, Energy);
        Assert.Equal(new[] { 0, 29 }, new[] { refill.minutes, refill.seconds });
        Pass(30);
        Assert.Equal(93, Energy);
        // A finished countdown saves the next recovery time two minutes ahead.
        Assert.Equal(now.AddMinutes(2), SaveLoadHandler.Load<DateTime>("TimeRefillEnergy"));

        Host.Reset();
        At(now);
        SaveLoadHandler.Save("TimeRefillEnergy", now.AddSeconds(125));
        EnergyAt(99);
        refill = RefillEnergyController.Instance;
        Host.Step(1f);
        // The 125 seconds ahead, less the first frame's second, read as 2:04.
        Assert.Equal(new[] { 2, 4 }, new[] { refill.minutes, refill.seconds });
        Pass(125);
        Assert.Equal(100, Energy);
        // At 100 the countdown stops, and five more minutes add nothing.
        Assert.False(refill.CheckCanCount());
        Pass(300);
        Assert.Equal(100, Energy);
    }

    [Fact]
    public void TimeAwayBeyondFullOnlyTopsUpTo100()
    {
        At(new DateTime(2026, 12, 16, 10, 0, 0));
        EnergyAt(95);
        // Thirty minutes and ten seconds away would credit fifteen energies at two minutes each,
        // but from 95 only five fit under 100.
        SaveLoadHandler.Save("TimeRefillEnergy", now.AddMinutes(-30).AddSeconds(-10));
        var refill = RefillEnergyController.Instance;
        Host.Step(1f);
        Assert.Equal(100, Energy);
        Pass(300);
        Assert.Equal(100, Energy);

        // Energy spent right after the top-up comes back one per countdown, not two.
        Host.Reset();
        At(now);
        SaveLoadHandler.Save("TimeRefillEnergy", now.AddMinutes(-30).AddSeconds(-10));
        EnergyAt(95);
        refill = RefillEnergyController.Instance;
        Host.Step(1f);
        EnergyAt(90);
        Pass(120);
        Assert.Equal(91, Energy);
    }

    [Fact]
    public void EnergyLabelShowsTheNextRecoveryOrFull()
    {
        At(new DateTime(2026, 12, 16, 10, 0, 0));
        var go = new GameObject("EnergyLabel");
        var label = go.AddComponent<ClockCountWithoutRestartNewDay>();
        label.txtTimer = go.AddComponent<TextMeshProUGUI>();
        Host.Step(1f);
        Host.Step(1f);
        Assert.Equal("Full Dogtag!", label.txtTimer.text);

        Host.Reset();
        At(now);
        EnergyAt(99);
        // With energy 99 and recovery 66 seconds ahead, the label reads 01:05 after two frames, a
        // second under what was saved.
        SaveLoadHandler.Save("TimeRefillEnergy", now.AddSeconds(66));
        go = new GameObject("EnergyLabel");
        label = go.AddComponent<ClockCountWithoutRestartNewDay>();
        label.txtTimer = go.AddComponent<TextMeshProUGUI>();
        Host.Step(1f);
        Host.Step(1f);
        Assert.Equal("Recovery 1 in 01:05 minutes", label.txtTimer.text);
    }

    /// <summary>
    /// Activates the countdown clock first, then wires it into a wheel built inactive, so the
    /// wheel's startup finds the clock already active.
    /// </summary>
    static GemAdsController BuildWheel(out TextMeshProUGUI text)
    {
        var clockObject = new GameObject("WheelClock");
        clockObject.SetActive(false);
        var clock = clockObject.AddComponent<ClockCountDownToTargetDay>();
        text = clockObject.AddComponent<TextMeshProUGUI>();
        Host.Set(clock, "txtTimer", text);
        clockObject.SetActive(true);
        var go = new GameObject("LuckyWheel");
        go.SetActive(false);
        var wheel = go.AddComponent<GemAdsController>();
        Host.Set(wheel, "clockCountDown", clock);
        go.SetActive(true);
        return wheel;
    }

    [Fact]
    public void LuckyWheelPaysOnceEveryFourHoursOrNewDayThroughARewardedVideo()
    {
        At(new DateTime(2026, 12, 16, 10, 0, 0));
        StartGame();
        var video = IronSourceManager.Instance;
        Frames(1);
        var wheel = BuildWheel(out var text);
        int watched = 0, canWatch = 0;
        wheel.OnWatchVideoCompleted += () => watched++;
        wheel.OnUserCanWatchVideo += () => canWatch++;
        Assert.True(wheel.IsCanWatchVideo());
        Assert.Equal(new[] { 50, 5, 20, 5, 10, 5, 10, 5 }, wheel.GetListReward().ConvertAll(r => r.gem));

        wheel.WatchVideo();
        Assert.Equal(1, watched);
        // One watch plus three retries give four completions, after which no retry is left.
        for (int i = 0; i < 3; i++) wheel.Retry();
        Assert.Equal(4, watched);
        Assert.False(wheel.IsCanRetry());

        // The claim pays the gems, logs to the account and saves the claim time under GemAdsTime,
        // which starts a four-hour wait shown as 04:00:00.
        wheel.Claim(20);
        Assert.Equal(20, GameUnitWrapper.Instance.Gem);
        Assert.Equal(now, SaveLoadHandler.Load<DateTime>("GemAdsTime"));
        Assert.Equal("Gem +20 lucky wheel", GameServer.Find(AccountManager.Instance.Code).logs[^1]);
        Assert.False(wheel.IsCanWatchVideo());
        Assert.Equal("04:00:00", text.text);

        At(now.AddHours(4).AddSeconds(-1));
        // From one second before the four hours, two seconds cross the boundary and raise
        // OnUserCanWatchVideo once.
        Pass(2);
        Assert.Equal(1, canWatch);
        Assert.True(wheel.IsCanWatchVideo() && wheel.IsCanRetry());

        At(new DateTime(2026, 12, 16, 23, 0, 0));
        // A claim at 23:00 is open again just after midnight, one hour later, so a new day ends
        // the wait early.
        wheel.Claim(5);
        Assert.False(wheel.IsCanWatchVideo());
        At(new DateTime(2026, 12, 16, 23, 59, 59));
        Pass(2);
        Assert.Equal(2, canWatch);
        Assert.True(wheel.IsCanWatchVideo());
    }

    [Fact]
    public void ALuckyWheelWatchSavedInTheFutureIsForgotten()
    {
        At(new DateTime(2026, 12, 16, 10, 0, 0));
        StartGame();
        // A saved watch time two days ahead does not block watching.
        SaveLoadHandler.Save("GemAdsTime", now.AddDays(2));
        var wheel = BuildWheel(out _);
        Assert.True(wheel.IsCanWatchVideo());
    }
}
