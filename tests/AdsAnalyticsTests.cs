/*
 * Checks ads, analytics, the support mail, the wave balancing log and the player's avatar by
 * building objects in code and stepping time with Frames and Host.Run. Results are read from
 * counters kept in closures, from values in SaveLoadHandler and PlayerPrefs, and from
 * Application.openedURLs, which lists each URL the game asked to open. Where Relaunch sits between
 * two runs of one test, the checks after it show which saved values carry over. The interstitial
 * tests set ConfigManager's ExtData fields directly and end levels through EndLevel, so each
 * ShowFullScreen call sees a chosen last result.
 */
using System;
using System.Linq;
using SkyGameKit;
using UnityEngine;
using Xunit;

public class AdsAnalyticsTests : GameTest
{
    /// <summary>Counts the interstitials the player sees from now on.</summary>
    static Func<int> CountInterstitials()
    {
        int shown = 0;
        // The lambda captures the local counter, so the returned delegate reads its live value on
        // every call; each close event raised after this call adds one.
        IronSourceEvents.onInterstitialAdClosedEvent += () => shown++;
        return () => shown;
    }

    /// <summary>A level with one wave, the player and the balancing logger, run past the logger's wait for the player.</summary>
    static SequenceWave BuildLoggedLevel(out PlayerHealth health)
    {
        new GameObject("Level").AddComponent<LevelManager>();
        health = new GameObject("Player").AddComponent<PlayerHealth>();
        health.maxHP = 100;
        var wave = new GameObject("Wave1").AddComponent<SequenceWave>();
        new GameObject("NextWave").AddComponent<SequenceWave>();
        new GameObject("Logger").AddComponent<WavePowerLogger>();
        Host.Run(0.6f);
        return wave;
    }

    /// <summary>A level ended: won by playing its one wave, which has no enemies, or lost as the escort's loss ends it.</summary>
    static void EndLevel(bool victory)
    {
        var level = new GameObject("Level").AddComponent<LevelManager>();
        // Parenting the wave under the level makes it the level's one wave; with no enemies in it,
        // the two frames below are enough for the win.
        if (victory) new GameObject("Wave").AddComponent<SequenceWave>().transform.SetParent(level.transform);
        Frames(2);
        // A loss is not played out: EndLevel(false) is called on the level directly.
        if (!victory) level.EndLevel(false);
        // Destroying the level means the next EndLevel call in the same test starts from a fresh
        // level.
        UnityEngine.Object.Destroy(level.gameObject);
    }

    [Fact]
    public void RewardedVideoRunsTheLatestCallbackOnceRewardedAndClosed()
    {
        var ads = IronSourceManager.Instance;
        Frames(1);
        int paid = 0, closedWithoutReward = 0;
        ads.AddRewardedClosedListenner(() => closedWithoutReward++);

        Assert.True(ads.IsVideoAdsAvailable());
        ads.ShowRewardedAds(() => paid++);
        ads.ShowRewardedAds(() => paid += 10);
        // 11 is 1 from the first show plus 10 from the second: each show ran its own callback
        // once, the first was not run again, and no close without a reward was reported.
        Assert.Equal(11, paid);
        Assert.Equal(0, closedWithoutReward);
    }

    [Fact]
    public void EasyMobileVideoPaysItsCallbackAndStaysAfterRemovingAds()
    {
        var ads = AdsManager.Instance;
        Frames(1);
        int paid = 0;

        Assert.True(ads.IsVideoAdsAvailable());
        ads.ShowVideoAds(() => paid++);
        ads.RemoveAds();
        ads.ShowVideoAds(() => paid += 10);
        // Again 1 + 10: RemoveAds leaves rewarded videos working, and each show pays its own
        // callback once.
        Assert.Equal(11, paid);
    }

    [Fact]
    public void InterstitialFollowsEachWinPastTheLevelWithinTheChance()
    {
        StartGame();
        // Completing campaign levels 0 to 3 on Easy moves HighestLevel up, so the win below comes
        // after the minimum level for interstitials.
        for (int i = 0; i < 4; i++) CampainLevelManager.Instance.CompleteLevel(LevelKind.CampainNormal, DifficultKind.Easy, i);
        new GameObject("IronSourceManager").AddComponent<IronSourceManager>();
        var handler = new GameObject("EndGame").AddComponent<FullscreenAdHandler>();
        Frames(1);
        // Counting starts only after setup, so only the ShowFullScreen calls below add to it.
        var shown = CountInterstitials();
        var config = ConfigManager.Instance.ExtData;
        EndLevel(true);

        // At 100 percent every call shows one: two calls, two closes.
        config.percentShowInter = 100;
        handler.ShowFullScreen();
        handler.ShowFullScreen();
        Assert.Equal(2, shown());

        config.percentShowInter = 30;
        // A fixed seed makes the 200 random draws the same on every run, so the range check cannot
        // fail by chance.
        UnityEngine.Random.InitState(7);
        for (int i = 0; i < 200; i++) handler.ShowFullScreen();
        // The 2 from above are taken off; at 30 percent, 200 calls average 60, and 40 to 85 leaves
        // room on either side.
        Assert.InRange(shown() - 2, 40, 85);
    }

    [Fact]
    public void NoInterstitialAtTheMinimumLevelAfterALossAfterAPurchaseOrAtNoChance()
    {
        StartGame();
        new GameObject("IronSourceManager").AddComponent<IronSourceManager>();
        var handler = new GameObject("EndGame").AddComponent<FullscreenAdHandler>();
        Frames(1);
        var shown = CountInterstitials();
        var config = ConfigManager.Instance.ExtData;
        config.percentShowInter = 100;
        EndLevel(true);

        // Setting the minimum to the highest level reached blocks the first call; -1 lifts that
        // block for the cases after it.
        config.minLevelShowInter = CampainLevelManager.Instance.HighestLevel;
        handler.ShowFullScreen();
        config.minLevelShowInter = -1;
        // Each remaining call has one reason to show nothing: a lost last level, then a saved
        // purchase flag after a new win, then a negative chance once the flag is deleted.
        EndLevel(false);
        handler.ShowFullScreen();
        EndLevel(true);
        SaveLoadHandler.Save("IsBuyIAP", true);
        handler.ShowFullScreen();
        SaveLoadHandler.DeleteKey("IsBuyIAP");
        config.percentShowInter = -1;
        handler.ShowFullScreen();
        // None of the four calls showed an interstitial.
        Assert.Equal(0, shown());
    }

    [Fact]
    public void StartUpInitialisesTheSdksAndSavesTheAdvertisingIdOnTheFirstRunOnly()
    {
        StartGame();
        // Nothing initialises EasyMobile before the init component is added, and adding it
        // initialises at once, before any frame runs.
        Assert.False(EasyMobile.RuntimeManager.IsInitialized());
        new GameObject("EasyMobileInit").AddComponent<EasyMobileInit>();
        Assert.True(EasyMobile.RuntimeManager.IsInitialized());
        Assert.True(Guid.TryParse(SaveLoadHandler.Load<string>("AdvertisingID"), out _));

        // A marker replaces the saved id so the second start can be told apart: had it saved a new
        // id, the marker would be gone.
        SaveLoadHandler.Save("AdvertisingID", "first run");
        Relaunch();
        new GameObject("EasyMobileInit").AddComponent<EasyMobileInit>();
        Assert.Equal("first run", SaveLoadHandler.Load<string>("AdvertisingID"));
    }

    [Fact]
    public void PurchaseLevelAndVideoAnalyticsGoOutWithNoStorePrice()
    {
        LogAppsFlyerAndFacebook.TrackFacebookPurchase("gem_pack_1");
        LogAppsFlyerAndFacebook.TrackAppflyerPurchase("gem_pack_1");
        LogAppsFlyerAndFacebook.TrackFacebookCompleteLevel("5", "campaign");
        LogAppsFlyerAndFacebook.LogCompleteViewVideo();

        // With no store product to read, the price comes back as 0 and the currency as USD; the
        // four tracking calls above only have to run without throwing.
        Assert.Equal(0f, LogAppsFlyerAndFacebook.GetLocalizedPrice("gem_pack_1"));
        Assert.Equal("USD", LogAppsFlyerAndFacebook.GetCurrencyCode("gem_pack_1"));
    }

    [Fact]
    public void BalancingLogAppendsEachWaveAcrossRunsAndIsMailedThenCleared()
    {
        StartGame();
        var wave = BuildLoggedLevel(out var health);
        wave.StartWave();
        // Two hits, of 20 and 35, are this wave's logged damage, and the 2 s run gives its logged
        // time.
        health.CurrentHP -= 20;
        health.CurrentHP -= 35;
        Host.Run(2f);
        wave.EndWave();
        // Health is full again once the wave has ended, despite the 55 points taken during it.
        Assert.Equal(100, health.CurrentHP);

        // The second run appends to the same log, since PlayerPrefs keep the first run's lines.
        Relaunch();
        wave = BuildLoggedLevel(out health);
        wave.StartWave();
        wave.EndWave();
        // Each wave is written as its name, then \r\t before each damage value, then \r\n; a wave
        // with no hits logs a single 0.
        Assert.Equal("Wave1\r\t20\r\t35\r\nWave1\r\t0\r\n", PlayerPrefs.GetString(WavePowerLogger.KEY_LOG_WAVE_POWER));
        // Time entries are split on \r\n: the first wave's time follows the tab and reads about 2
        // s, with the frame step giving the ±0.1 of room, and the second wave ended at once, so 0.
        string[] times = PlayerPrefs.GetString(WavePowerLogger.KEY_LOG_WAVE_TIME).Split("\r\n");
        Assert.InRange(float.Parse(times[0].Split('\t')[1]), 1.9f, 2.1f);
        Assert.Equal("Wave1\r\t0", times[1]);

        // Sending opens one mailto URL; in its body %0A is a newline, %0D a carriage return and
        // %09 a tab, so the power log appears under its header character for character.
        new GameObject("Mail").AddComponent<CreateFileLogAndSendMail>().CreateFileAndSend();
        Assert.Contains("body=-------------POWER-----------%0A%0AWave1%0D%0920%0D%0935%0D%0AWave1%0D%090", Application.openedURLs.Single());
        // Once mailed, both log keys are deleted, so the next run starts a new log.
        Assert.False(PlayerPrefs.HasKey(WavePowerLogger.KEY_LOG_WAVE_POWER));
        Assert.False(PlayerPrefs.HasKey(WavePowerLogger.KEY_LOG_WAVE_TIME));
    }

    [Fact]
    public void SupportMailOpensAnEscapedMailtoWithTheDeviceDetails()
    {
        StartGame();
        // Init runs first so that an advertising id is stored for the body's GUID line.
        new GameObject("EasyMobileInit").AddComponent<EasyMobileInit>();
        string id = SaveLoadHandler.Load<string>("AdvertisingID");

        // The subject and body hold a space, '+', '&' and '?', each of which must be escaped.
        EmailSender.SendEmail("Lost gems", "I had 5+5 gems & now 0?");
        string url = Application.openedURLs.Single();
        // Spaces become %20, '+' %2B, '&' %26 and '?' %3F, and four newlines follow the player's
        // text.
        Assert.StartsWith("mailto:support@game-studio.example?subject=Lost%20gems&body=I%20had%205%2B5%20gems%20%26%20now%200%3F%0A%0A%0A%0A", url);
        // EscapeURL writes spaces as '+', so the expected model has them turned to %20 to match
        // the mail's escaping.
        Assert.Contains("GUID%3A%20" + id + "%0A%0AModel%3A%20" + WWW.EscapeURL(SystemInfo.deviceModel).Replace("+", "%20"), url);
        Assert.EndsWith("Screen%3A%201080%20x%201920%20%40%2060Hz%0A%0AVersion%3A%20" + Application.version, url);
        // No '+' anywhere: a space is never encoded as '+' in the mail URL.
        Assert.DoesNotContain("+", url);
    }

    [Fact]
    public void AvatarChoiceIsKeptAndTheSignedInPlayersPictureLoadsOnce()
    {
        var avatar = new GameObject("Avatar").AddComponent<AvatarFBManager>();
        // A new avatar has no picture and has not chosen the signed-in picture; ApplyUsedAvatarFB
        // records that choice, which the part after Relaunch reads.
        Assert.Null(avatar.texture2DAvatarFB);
        Assert.False(avatar.IsUsedAvatarFB());
        avatar.ApplyUsedAvatarFB();

        SocialManager.Instance.FBLogIn();
        // Standard error is captured over the re-enable that loads the picture, then put back
        // before asserting.
        var errors = new System.IO.StringWriter();
        var console = Console.Error;
        Console.SetError(errors);
        avatar.gameObject.SetActive(false);
        avatar.gameObject.SetActive(true);
        Console.SetError(console);
        Assert.Equal("", errors.ToString());
        var picture = avatar.texture2DAvatarFB;
        Assert.NotNull(picture);
        avatar.gameObject.SetActive(false);
        avatar.gameObject.SetActive(true);
        // A second re-enable keeps the same texture object, so the picture is fetched only once.
        Assert.Same(picture, avatar.texture2DAvatarFB);
        Assert.Empty(Host.exceptions);

        Relaunch();
        avatar = new GameObject("Avatar").AddComponent<AvatarFBManager>();
        // After Relaunch the saved choice holds while the texture starts empty;
        // UnApplyUsedAvatarFB then clears the choice.
        Assert.True(avatar.IsUsedAvatarFB());
        Assert.Null(avatar.texture2DAvatarFB);
        avatar.UnApplyUsedAvatarFB();
        Assert.False(avatar.IsUsedAvatarFB());
    }
}
