/*
 * Exercises the aircraft, wingman and device handlers against a started game. The areas covered
 * are records built from the init sheets and saved under "Aircraft_", "Wingman_" and "Device_"
 * keys, a legacy save carried into the new record, unlocking on rank-up, upgrades paid in gold or
 * modules, display sorting and the server snapshot lists. Each test calls StartGame, reads the
 * handler instances so they exist, then advances one frame so their loading has run before any
 * assertion. The first test also calls Relaunch to check that saved values survive a restart, read
 * through the handlers that exist after it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EquipmentTests : GameTest
{
    /// <summary>
    /// Re-evaluated on every use, so after Relaunch it returns whatever AircraftHandler.Instance is
    /// current at that point.
    /// </summary>
    static AircraftHandler Aircrafts { get { return AircraftHandler.Instance; } }

    [Fact]
    public void RecordsAreMadeFromTheSheetsSavedAndReadBackAndALegacySaveIsCarriedOver()
    {
        StartGame();
        // The legacy AircraftInfo is stored under the bare kind name, not a prefixed key; its
        // module count of 7 is expected to reappear in the new record after load.
        new AircraftInfo((int)AircraftKind.BoeingP26Peashooter).Save();
        var legacy = SaveLoadHandler.Load<AircraftInfo>("BoeingP26Peashooter");
        legacy.moduleNumber = 7;
        legacy.Save();
        // These records are saved before the handlers are first read, so the load on the next
        // frame has to pick them up: state Bought for the wingman and craftNumber 5 for the
        // device.
        new WingmanInfo((int)WingmanKind.P47Thunderbolt) { moduleNumber = 4 }.Save();
        new DeviceInfo((int)DeviceKind.B52) { craftNumber = 5 }.Save();

        // Reading the Instance properties brings the three handlers into being; Frames(1) then
        // lets their loading run before the assertions.
        var aircrafts = Aircrafts; var wingmen = WingmanHandler.Instance; var devices = DeviceHandler.Instance;
        Frames(1);

        Assert.Equal(7, (int)aircrafts.GetAircraftInfo(AircraftKind.BoeingP26Peashooter).moduleNumber);
        Assert.Equal(EquipmentState.Bought, aircrafts.GetAircraftInfo(AircraftKind.BoeingP26Peashooter).state);
        // Records are also written for kinds that nobody saved; one such kind is checked per
        // handler.
        Assert.True(SaveLoadHandler.Exist("Aircraft_Su34Fullback"));
        Assert.True(SaveLoadHandler.Exist("Wingman_XFY1Pogo"));
        Assert.True(SaveLoadHandler.Exist("Device_Doppelganger"));
        Assert.Equal(EquipmentState.Bought, wingmen.GetWingmanInfo(WingmanKind.P47Thunderbolt).state);
        Assert.Equal(5, (int)devices.GetDeviceInfo(DeviceKind.B52).craftNumber);
        // No explicit Save follows, so reading 3 after Relaunch shows that AddModule writes its
        // change to storage by itself.
        devices.GetDeviceInfo(DeviceKind.B52).AddModule(3);

        Relaunch();
        Frames(1);
        Assert.Equal(7, (int)Aircrafts.GetAircraftInfo(AircraftKind.BoeingP26Peashooter).moduleNumber);
        Assert.Equal(3, (int)DeviceHandler.Instance.GetDeviceInfo(DeviceKind.B52).moduleNumber);
        Assert.Equal(5, (int)DeviceHandler.Instance.GetDeviceInfo(DeviceKind.B52).craftNumber);
        Assert.Equal(4, (int)WingmanHandler.Instance.GetWingmanInfo(WingmanKind.P47Thunderbolt).moduleNumber);
    }

    [Fact]
    public void PromotionUnlocksAndSavesTheItemsItReaches()
    {
        StartGame();
        var aircrafts = Aircrafts; var wingmen = WingmanHandler.Instance; var devices = DeviceHandler.Instance;
        Frames(1);
        // Picks the first aircraft id from 0 to 25 whose sheet unlock rank is 2; First throws if
        // there is none, which fails the test.
        var locked = (AircraftKind)Enumerable.Range(0, 26).First(i => AircraftInfoInitSheet.Get(i).rankToUnlock == 2);
        Assert.Equal(EquipmentState.Locked, aircrafts.GetAircraftInfo(locked).state);

        // A single AddRank ends with saved pilotRank 2. Items reaching that rank must be Unlocked
        // both in memory and in their saved records, with no frame in between.
        UserInfoHandler.Instance.UserInfo.AddRank();

        Assert.Equal(EquipmentState.Unlocked, aircrafts.GetAircraftInfo(locked).state);
        Assert.Equal(EquipmentState.Unlocked, SaveLoadHandler.Load<AircraftInfoNew>("Aircraft_" + locked).state);
        Assert.Equal(EquipmentState.Unlocked, SaveLoadHandler.Load<WingmanInfoNew>("Wingman_" + (WingmanKind)2).state);
        Assert.Equal(EquipmentState.Unlocked, devices.GetDeviceInfo((DeviceKind)1).state);
        // Wingman kind 5 stays Locked, so the rank-up does not unlock everything.
        Assert.Equal(EquipmentState.Locked, wingmen.GetWingmanInfo((WingmanKind)5).state);
        Assert.Equal(2, SaveLoadHandler.Load<UserInfo>(GameDataInfo.USER_INFO).pilotRank);
    }

    [Fact]
    public void UpgradeWithGoldPaysRaisesTheLevelCountsTheQuestAndLogs()
    {
        StartGame();
        var aircrafts = Aircrafts; var wingmen = WingmanHandler.Instance;
        Frames(1);
        var kind = AircraftKind.BoeingP26Peashooter;
        // This is the level-1 price from sheet row 1. Granting 20 over it lets the test check the
        // exact remaining balance.
        int cost = GameUnitToUpgradeAircraftSheet.Get(1).value;
        GameUnitWrapper.Instance.AddMoney(cost + 20);

        // A successful upgrade does four things: it pays, raises the level in memory and in the
        // save, counts the PrepareForBattle quest, and appends "Gold -cost" to the account's
        // server log.
        Assert.True(aircrafts.Upgrade(kind));

        Assert.Equal(20, GameUnitWrapper.Instance.Money);
        Assert.Equal(1, aircrafts.GetAircraftInfo(kind).GetLevel());
        Assert.Equal(1, SaveLoadHandler.Load<AircraftInfoNew>("Aircraft_" + kind).GetLevel());
        Assert.Equal(1, QuestHandlerRework.Instance.listQuest[QuestName.PrepareForBattle]);
        Assert.Contains("Gold -" + cost, GameServer.Find(AccountManager.Instance.Code).logs.Last());

        // The balance is 20, so adding 300 gives 320; the wingman's 300-gold level leaves 20
        // again.
        GameUnitWrapper.Instance.AddMoney(300);
        Assert.True(wingmen.Upgrade(WingmanKind.P47Thunderbolt));
        Assert.Equal(20, GameUnitWrapper.Instance.Money);
        Assert.Equal(1, SaveLoadHandler.Load<WingmanInfoNew>("Wingman_P47Thunderbolt").GetLevel());
        Assert.Equal(1, QuestHandlerRework.Instance.listQuest[QuestName.MoreGunsMoreFun]);
        Assert.Contains("Gold -300", GameServer.Find(AccountManager.Instance.Code).logs.Last());
    }

    [Fact]
    public void UpgradeShortOfGoldSendsTheShortfallAndChangesNothing()
    {
        StartGame();
        var aircrafts = Aircrafts; var wingmen = WingmanHandler.Instance;
        Frames(1);
        int cost = GameUnitToUpgradeAircraftSheet.Get(1).value;
        // The player holds 180 less than the price, and the failure event is expected to pass that
        // shortfall as its int argument.
        GameUnitWrapper.Instance.AddMoney(cost - 180);
        int sent = 0;
        System.Action<AircraftKind, GameUnit, int> fail = (k, unit, n) => sent = n;
        // The event is static, so the handler is removed right after the call.
        AircraftHandler.OnUpgradedFail += fail;

        Assert.False(aircrafts.Upgrade(AircraftKind.BoeingP26Peashooter));
        AircraftHandler.OnUpgradedFail -= fail;

        Assert.Equal(180, sent);
        Assert.Equal(cost - 180, GameUnitWrapper.Instance.Money);
        // A failed upgrade charges nothing and leaves the level at 0.
        Assert.Equal(0, aircrafts.GetAircraftInfo(AircraftKind.BoeingP26Peashooter).GetLevel());

        // The wingman's level 1 costs 300 gold: 120 held sends 180.
        GameUnitWrapper.Instance.MinusMoney(cost - 180 - 120);
        System.Action<WingmanKind, GameUnit, int> wingmanFail = (k, unit, n) => sent = n;
        WingmanHandler.OnUpgradeFail += wingmanFail;
        Assert.False(wingmen.Upgrade(WingmanKind.P47Thunderbolt));
        WingmanHandler.OnUpgradeFail -= wingmanFail;
        // The wingman failure event also reports the 180 shortfall, and the 120 gold stays
        // untouched.
        Assert.Equal((180, 120), (sent, GameUnitWrapper.Instance.Money));
    }

    [Fact]
    public void UpgradeWithModulesTakesOwnPartsFirstThenTheGoldenPool()
    {
        StartGame();
        var aircrafts = Aircrafts;
        Frames(1);
        var kind = AircraftKind.BoeingP26Peashooter;
        var info = aircrafts.GetAircraftInfo(kind);
        // With subrank 10 the next upgrade reads sheet row 11, and the assertion confirms that row
        // is paid in "ModuleAircraft".
        info.SetSubrank(10);
        Assert.Equal("ModuleAircraft", GameUnitToUpgradeAircraftSheet.Get(11).gameUnit);
        int cost = GameUnitToUpgradeAircraftSheet.Get(11).value;
        // Own modules are 4 short of the price and the golden pool holds 5. Own parts are spent
        // first, down to 0, then 4 come from the pool, leaving 1.
        info.AddModule(cost - 4);
        GameUnitWrapper.Instance.AddModuleGoldenAircraft(5);

        Assert.True(aircrafts.Upgrade(kind));

        Assert.Equal(0, (int)info.moduleNumber);
        Assert.Equal(1, GameUnitWrapper.Instance.ModuleGoldenAircraft);
        // Upgrading from subrank 10 rolls over into rank 2, subrank 0, and the saved record shows
        // the new rank too.
        Assert.Equal(2, info.GetRank());
        Assert.Equal(0, info.GetSubrank());
        Assert.Equal(2, SaveLoadHandler.Load<AircraftInfoNew>("Aircraft_" + kind).GetRank());

        var device = DeviceHandler.Instance.GetDeviceInfo(DeviceKind.B52);
        // The device has 6 own modules plus 4 golden, and both drop to 0, so this step takes 10 in
        // total and brings the device to level 4.
        device.SetSubrank(3);
        device.AddModule(6);
        GameUnitWrapper.Instance.AddModuleGoldenDevice(4);
        Assert.True(DeviceHandler.Instance.Upgrade(DeviceKind.B52));
        Assert.Equal(0, GameUnitWrapper.Instance.ModuleGoldenDevice);
        Assert.Equal(0, (int)SaveLoadHandler.Load<DeviceInfoNew>("Device_B52").moduleNumber);
        Assert.Equal(4, SaveLoadHandler.Load<DeviceInfoNew>("Device_B52").GetLevel());
        Assert.Equal(1, QuestHandlerRework.Instance.listQuest[QuestName.EngineeringSideJob]);
    }

    [Fact]
    public void CanUpgradeIsFalseAtTheTopLevelAndWhenThePlayerCannotPay()
    {
        StartGame();
        var wingmen = WingmanHandler.Instance;
        Frames(1);
        var kind = WingmanKind.P47Thunderbolt;
        // With no gold the check is false; holding exactly the level-1 price is enough to make it
        // true.
        Assert.False(wingmen.CheckCanUpgrade(kind));
        GameUnitWrapper.Instance.AddMoney(GameUnitToUpgradeWingmanSheet.Get(1).value);
        Assert.True(wingmen.CheckCanUpgrade(kind));

        // Maximum rank with the last subrank is the top level, where the check is false even with
        // gold in hand.
        wingmen.GetWingmanInfo(kind).SetRank(GameDataInfo.MAX_WINGMAN_RANK);
        wingmen.GetWingmanInfo(kind).SetSubrank(GameDataInfo.MAX_WINGMAN_SUBRANK_PER_RANK - 1);
        Assert.False(wingmen.CheckCanUpgrade(kind));
    }

    [Fact]
    public void ModulesGrantedAndItemsBoughtAreSaved()
    {
        StartGame();
        var devices = DeviceHandler.Instance; var wingmen = WingmanHandler.Instance;
        Frames(1);

        // None of these calls is followed by Save, yet the loaded records hold the new values.
        devices.PlusModule(DeviceKind.Missile, 12);
        devices.Buy(DeviceKind.Missile);
        wingmen.PlusModuleWingman(WingmanKind.A10Warthog, 4);

        var saved = SaveLoadHandler.Load<DeviceInfoNew>("Device_Missile");
        Assert.Equal(12, (int)saved.moduleNumber);
        Assert.Equal(EquipmentState.Bought, saved.state);
        Assert.Equal(4, (int)SaveLoadHandler.Load<WingmanInfoNew>("Wingman_A10Warthog").moduleNumber);
        // Single throws if Missile appears in the server list more than once or not at all; its
        // module count must mirror the saved 12.
        Assert.Equal(12, devices.listDeviceInfoServer.Single(d => d.id == (int)DeviceKind.Missile).moduleNumber);
    }

    [Fact]
    public void DisplayOrderPutsSlottedThenBoughtByLevelThenUnlocked()
    {
        StartGame();
        var aircrafts = Aircrafts;
        Frames(1);
        // Two bought aircraft get different subranks. The expected order puts F86Sabre (subrank 1)
        // before P51Mustang (subrank 3), after BoeingP26Peashooter and ahead of the unlocked
        // GrummanF6FHellcat.
        aircrafts.Buy(AircraftKind.P51Mustang);
        aircrafts.GetAircraftInfo(AircraftKind.P51Mustang).SetSubrank(3);
        aircrafts.Buy(AircraftKind.F86Sabre);
        aircrafts.GetAircraftInfo(AircraftKind.F86Sabre).SetSubrank(1);

        var order = aircrafts.GetListAfterSort().Select(a => a.id).ToList();

        Assert.Equal(new[] { AircraftKind.BoeingP26Peashooter, AircraftKind.F86Sabre, AircraftKind.P51Mustang, AircraftKind.GrummanF6FHellcat }, order.Take(4));
        // Only 13 aircraft kinds enter the sorted list.
        Assert.Equal(13, order.Count);
        Assert.Equal(2, aircrafts.GetIndexOfAircraftOnListAfterSort((int)AircraftKind.P51Mustang));
        Assert.Equal(0, aircrafts.GetIndexOfAircraftOnListAfterSort((int)AircraftKind.Su34Fullback));
    }

    [Fact]
    public void ServerSnapshotListsTheInGameItemsAfterLoad()
    {
        StartGame();
        var aircrafts = Aircrafts; var wingmen = WingmanHandler.Instance;
        Frames(1);

        // After load, the aircraft snapshot holds ids 0, 2 and 5 in that order, with state kept as
        // the string "Bought".
        Assert.Equal(new[] { 0, 2, 5 }, aircrafts.listAircraftsInfoServer.Select(a => a.id));
        Assert.Equal("Bought", aircrafts.listAircraftsInfoServer[0].state);
        // The wingman snapshot has one entry per index returned by GetWingmanIndexThatUsingInGame.
        Assert.Equal(wingmen.GetWingmanIndexThatUsingInGame().Length, wingmen.listWingmanInfoServer.Count);
    }

    [Fact]
    public void RecordMathGivesLevelsTryRankAndRefusesShortModules()
    {
        StartGame();
        // These records are built directly, without the handler, to test their arithmetic alone.
        var aircraft = new AircraftInfoNew((int)AircraftKind.BoeingP26Peashooter);
        aircraft.SetRank(2);
        aircraft.SetSubrank(3);
        var wingman = new WingmanInfoNew((int)WingmanKind.P47Thunderbolt);
        wingman.SetRank(2);

        // Aircraft rank 2, subrank 3 gives level 14; wingman rank 2, subrank 0 gives level 6.
        Assert.Equal(14, aircraft.GetLevel());
        Assert.Equal(6, wingman.GetLevel());
        Assert.Equal(47, aircraft.GetLevelTry());
        // With no modules held, MinusModule(1) refuses and returns false.
        Assert.False(aircraft.MinusModule(1));
        // None of these record calls wrote a save for the kind.
        Assert.False(SaveLoadHandler.Exist("Aircraft_BoeingP26Peashooter"));
    }
}
