/*
 * Exercises the meta-game around levels: booster stock, reward lists and claims, the game clock
 * and its week test, session statistics across scene loads, chapter stars and boxes, and the
 * per-wave HP logger. Most tests start the game and run one frame so the singletons are set up
 * before they are read. The logger test boots instead and builds its own level scene.
 */
using System;
using System.Linq;
using MoreMountains.Tools;
using SkyGameKit;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MetaTests : GameTest
{
    [Fact]
    public void BoostersAreOnePerKindChosenAndRefilledAndNoneOutsideTheKinds()
    {
        StartGame();
        var boosts = BoostHandler.Instance;
        Frames(1);
        var gun = boosts.GetBoost(BoosterKind.RefinedGun);
        Assert.Equal(BoosterKind.RefinedGun, gun.id);
        // listBoosters has one entry per BoosterKind name, so the count cast to BoosterKind lies
        // past the last kind, and GetBoost returns null for it.
        Assert.Equal(Enum.GetNames(typeof(BoosterKind)).Length, boosts.listBoosters.Count);
        Assert.Null(boosts.GetBoost((BoosterKind)boosts.listBoosters.Count));

        // With no stock the booster can't be chosen; after adding two, choosing it and calling
        // CheckUse leave one in stock.
        Assert.False(boosts.ChooseBoost(BoosterKind.RefinedGun));
        gun.AddBoostNumber(2);
        Assert.True(boosts.ChooseBoost(BoosterKind.RefinedGun));
        Assert.True(gun.CheckUse());
        Assert.Equal(1, gun.numberOfBoost);
    }

    [Fact]
    public void RewardListKeepsCurrenciesAboveZeroInOrder()
    {
        // Only the positive money 100 and energy 5 survive, in that order; zero amounts, null
        // tuples and the zero-count booster are dropped. Item2 holds boxed values, hence the
        // object array.
        var list = RewardConverter.GetListReward(100, 0, 0, 5, (Tuple<AircraftKind, int>)null, null, null, Tuple.Create(BoosterKind.RefinedAmmo, 0));

        Assert.Equal(new[] { GameUnit.Money, GameUnit.Energy }, list.Select(r => r.Item1));
        Assert.Equal(new object[] { 100, 5 }, list.Select(r => r.Item2));
    }

    [Fact]
    public void ClaimRewardPaysEachKindToItsPlace()
    {
        StartGame();
        var aircrafts = AircraftHandler.Instance; var wingmen = WingmanHandler.Instance; var devices = DeviceHandler.Instance; var boosts = BoostHandler.Instance;
        Frames(1);
        // Energy is taken as a baseline because the claim adds to it; money, gem and golden
        // devices are expected to start at zero.
        int energy = GameUnitWrapper.Instance.Energy;

        RewardConverter.ClaimReward(GameUnit.Money, 0, 300, "test", "test");
        RewardConverter.ClaimReward(GameUnit.Gem, 0, 7, "test", "test");
        RewardConverter.ClaimReward(GameUnit.Energy, 0, 4, "test", "test");
        RewardConverter.ClaimReward(GameUnit.HonorPoint, 0, 9, "test", "test");
        RewardConverter.ClaimReward(GameUnit.ModuleWingman, (int)WingmanKind.A10Warthog, 6, "test", "test");
        RewardConverter.ClaimReward(GameUnit.Boost, (int)BoosterKind.RefinedAmmo, 2, "test", "test");
        RewardConverter.ClaimReward(GameUnit.ModuleGoldenDevice, 0, 3, "test", "test");
        RewardConverter.ClaimReward(GameUnit.CraftAircraft, (int)AircraftKind.Su34Fullback, 5, "test", "test");
        RewardConverter.ClaimReward(GameUnit.Chest, 0, 1, "test", "test");

        var wallet = GameUnitWrapper.Instance;
        Assert.Equal(new[] { 300, 7, energy + 4, 3 }, new[] { wallet.Money, wallet.Gem, wallet.Energy, wallet.ModuleGoldenDevice });
        // Honor points go to the user info's tempHonorPoint rather than to the wallet.
        Assert.Equal(9, UserInfoHandler.Instance.UserInfo.tempHonorPoint);
        Assert.Equal(6, (int)wingmen.GetWingmanInfo(WingmanKind.A10Warthog).moduleNumber);
        Assert.Equal(2, boosts.GetBoost(BoosterKind.RefinedAmmo).numberOfBoost);
        Assert.Equal(5, (int)aircrafts.GetAircraftInfo(AircraftKind.Su34Fullback).craftNumber);
    }

    [Fact]
    public void TrustedTimeGivesNowStampsAndWeeks()
    {
        Assert.InRange((DateTime1945.UTCNow - DateTime.UtcNow).TotalSeconds, -1, 1);
        Assert.Equal(DateTimeKind.Local, DateTime1945.Now.Kind);
        string stamp = DateTime1945.GetTimeStamp();
        // A fresh stamp parses back to a time between two seconds before and one second after now,
        // and 0 to 2 seconds count as elapsed since it.
        Assert.InRange((DateTime1945.ParseTimeStamp(ref stamp) - DateTime.Now).TotalSeconds, -2, 1);
        Assert.InRange(DateTime1945.GetSecondFromTimeStam(ref stamp), 0, 2);

        // The cases show weeks running Monday to Sunday: the Saturday and the next Monday are in
        // different weeks, the Monday five days earlier shares a week with the Sunday right after
        // the Saturday, and that Monday and the Monday nine days after the Saturday do not.
        var saturday = new DateTime(2026, 12, 19);
        Assert.False(DateTime1945.IsDatesInSameWeek(saturday, saturday.AddDays(2)));
        Assert.True(DateTime1945.IsDatesInSameWeek(saturday.AddDays(-5), saturday.AddDays(1)));
        Assert.False(DateTime1945.IsDatesInSameWeek(saturday.AddDays(-5), saturday.AddDays(9)));
    }

    [Fact]
    public void SessionStatisticsFollowTheScenesAndCollectMoney()
    {
        StartGame();
        var statistic = GameStatistic.Instance;
        Frames(1);
        statistic.money = 3; statistic.gem = 2; statistic.flyKilometerNumber = 90f;

        SceneManager.LoadScene("Menu");
        Frames(1);
        Assert.Equal(new[] { 0, 0, 0 }, new[] { statistic.money, statistic.gem, (int)statistic.flyKilometerNumber });

        SceneManager.LoadScene("TryEquipment_mapsong");
        Frames(1);
        // The try-equipment scene sets chapter 3; TryEquipment returns a name from SceneNameTry
        // and sets the chapter back to 1.
        Assert.Equal(3, CampainLevelManager.Instance.CurrentChapter);
        Assert.Contains(statistic.TryEquipment(TryEquipment.Aircraft, 4), statistic.SceneNameTry);
        Assert.Equal(1, CampainLevelManager.Instance.CurrentChapter);

        SceneManager.LoadScene("Level");
        Frames(1);
        Assert.Equal(TryEquipment.None, statistic.equipmentKind);
        statistic.money = 1; statistic.flyKilometerNumber = 90f;
        Assert.Equal(500, LevelRewardWrapper.GetCampainLevelReward(1, DifficultKind.Easy).money);
        // All operands are ints, so 50 * 90 / 120 = 4500 / 120 truncates to 37, and on Hard 150 *
        // 90 / 240 = 13500 / 240 truncates to 56.
        Assert.Equal(50 * 90 / 120, statistic.MoneyCollect());
        // Host.Set writes the auto-property's backing field by name to switch the difficulty.
        Host.Set(CampainLevelManager.Instance, "<CurrentDifficult>k__BackingField", DifficultKind.Hard);
        Assert.Equal(150 * 90 / 240, statistic.MoneyCollect());

        statistic.logForServer = "Gold +5";
        // UpdateToServer appends the pending log to the account's server record and empties
        // logForServer.
        statistic.UpdateToServer();
        Assert.Equal("", statistic.logForServer);
        Assert.Equal("Gold +5", GameServer.Find(AccountManager.Instance.Code).logs.Last());

        CampainLevelManager.Instance.SetChapter(4);
        SceneManager.LoadScene("Introduce");
        Frames(1);
        // Loading the intro scene resets the chapter, set to 4 above, back to 1.
        Assert.Equal(1, CampainLevelManager.Instance.CurrentChapter);
    }

    [Fact]
    public void ChapterBoxesStarsAndLevelNames()
    {
        StartGame();
        var chapter = new CampainChapter();
        chapter.Init(0);
        for (int i = 0; i < 9; i++)
        {
            var level = new CampainLevel { chapterNumber = 0, numberInChapter = i };
            level.Init(i);
            level.CompleteLevel(DifficultKind.Hard);
            chapter.AddLevelToChapter(level);
        }
        // Completing on Hard gives 3 stars, and a later completion on Easy doesn't lower them.
        Assert.Equal(3, chapter.listLevelInChapter[2].numberOfStar);
        chapter.listLevelInChapter[0].CompleteLevel(DifficultKind.Easy);
        Assert.Equal(3, chapter.listLevelInChapter[0].numberOfStar);
        // Chapter 0 with level index 2 gets a one-based name, Level 3 - Chapter 1; nine levels at
        // 3 stars each give 27.
        Assert.Equal("Level 3 - Chapter 1", chapter.listLevelInChapter[2].GetNameOfLevel());

        chapter.SetNumberOfBoxOpened(1);
        Assert.Equal(27, chapter.GetStarChapter());
        Assert.Equal(1, chapter.GetNumberOfBoxCanOpen());
        chapter.SetNumberOfBoxOpened(2);
        Assert.Equal(7, chapter.GetStarToOpenNextContainer());
    }

    [Fact]
    public void WaveLoggerRecordsHpLostPerWaveAndOnDefeat()
    {
        Boot();
        // The start's level, with the logger placed in it.
        var lostAtWaveStart = new System.Collections.Generic.List<int>();
        Host.RegisterScene(Scenes.LevelScene, () =>
        {
            new GameObject("Logger").AddComponent<WavePowerFireBaseLogger>();
            Scenes.Level = Scenes.BuildLevel();
            // Records hpLost at each sequence-wave start; these are the boundaries the logger's
            // per-wave figures are checked against.
            Scenes.Level.level.OnNextSequenceWave += wave => lostAtWaveStart.Add(Scenes.Level.hpLost);
        });
        SceneManager.LoadScene(Scenes.LevelScene);
        Frames(60);
        var run = Scenes.Level;
        // Fifty HP lost during wave 1 is why its logged power must be at least 50.
        run.player.CurrentHP -= 30;
        run.player.CurrentHP -= 20;
        for (int i = 0; i < 3600 && lostAtWaveStart.Count < 2; i++) Frames(1);
        int lostBeforeDeath = run.hpLost;
        // HP far below zero and a failed EndLevel close wave 2 as the wave in which the player
        // died.
        run.player.CurrentHP = -10000000;
        run.level.EndLevel(false);

        var log = GameStatistic.Instance.listWavePowerInfoFireBase;
        Assert.Equal(new[] { "Wave 1", "Wave 2" }, log.Select(w => w.Name));
        // Wave 1's power equals the loss recorded at wave 2's start, and wave 2's power equals the
        // further loss before death; only wave 2 counts a death bullet.
        Assert.Equal(new[] { lostAtWaveStart[1], lostBeforeDeath - lostAtWaveStart[1] }, log.Select(w => w.Power));
        Assert.InRange(log[0].Power, 50, 1000);
        Assert.Equal(new[] { 0, 1 }, log.Select(w => w.deathBulletNumber));
        Assert.Empty(Host.exceptions);
    }
}
