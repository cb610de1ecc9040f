/*
 * Exercises mission unlock rules, settings persistence, the boot sequence that encrypts and
 * migrates saves and creates the handlers, and the cheat tools. Rule and Missions build conditions
 * and a MissionManager whose list is set while its object is inactive, so the manager's startup
 * already sees the missions. ValueGameGetter gathers the player's values, and canUnlock checks
 * them against each condition. Several tests reset the host or reload data to show that changes
 * were saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BayatGames.SaveGamePro;
using I2.Loc;
using UnityEngine;
using Xunit;

public class MissionSettingsCheatTests : GameTest
{
    /// <summary>
    /// The aircraft list is always built, and it is empty when no aircraft are passed.
    /// </summary>
    static Condition Rule(ConditionKind name, Condition.ValueType type, Condition.CompareType compare, int number = 0, string text = null, params AircraftKind[] aircraft)
    {
        return new Condition { name = name, valueType = type, compareType = compare, valueInt = number, valueString = text, valueListAircraft = aircraft.ToList() };
    }

    /// <summary>
    /// The holder stays inactive while the component is added and missionList is assigned; Unity
    /// defers Awake on inactive objects, so the manager starts with the missions already in place.
    /// </summary>
    static MissionManager Missions(params Mission[] missions)
    {
        var holder = new GameObject("MissionManager");
        holder.SetActive(false);
        var manager = holder.AddComponent<MissionManager>();
        manager.missionList = missions.ToList();
        holder.SetActive(true);
        return manager;
    }

    [Fact]
    public void MissionUnlocksOnlyWhenThePlayersValuesPassEveryCondition()
    {
        StartGame();
        var user = UserInfoHandler.Instance.UserInfo;
        // Four promotions bring the rank to 5, the value read back below; the gem count of 120
        // comes from the gems added here.
        for (int i = 0; i < 4; i++) user.AddRank();
        AircraftHandler.Instance.GetAircraftInfo(AircraftKind.GrummanF6FHellcat).Buy();
        GameUnitWrapper.Instance.AddGem(120);
        var m1 = new Mission { missionName = "M1" };
        m1.conditionList.Add(Rule(ConditionKind.UserRank, Condition.ValueType.INT, Condition.CompareType.GREATERTHAN, 3));
        m1.conditionList.Add(Rule(ConditionKind.AircraftKindOwn, Condition.ValueType.AIRCRAFT, Condition.CompareType.CONTAINS, aircraft: AircraftKind.GrummanF6FHellcat));
        m1.conditionList.Add(Rule(ConditionKind.GameUnit_Gem, Condition.ValueType.INT, Condition.CompareType.GREATERTHAN, 100));
        var manager = Missions(m1);

        // GetValueMap collects the player's current values, keyed by condition kind, for the
        // mission's conditions.
        var values = ValueGameGetter.GetValueMap(m1);

        Assert.Equal(5, values[ConditionKind.UserRank]);
        Assert.Equal(120, values[ConditionKind.GameUnit_Gem]);
        Assert.Contains(AircraftKind.GrummanF6FHellcat, (List<AircraftKind>)values[ConditionKind.AircraftKindOwn]);
        Assert.True(manager.canUnlock("M1", values));
        Assert.False(manager.canUnlock("M2", values));
        Assert.Same(m1, manager.GetMission("M1"));

        // Spending 30 leaves 90 gems, which fails the strict greater-than-100 rule, so M1 locks
        // again; a map holding only the rank also fails.
        GameUnitWrapper.Instance.MinusGem(30);
        Assert.False(manager.canUnlock("M1", ValueGameGetter.GetValueMap(m1)));
        Assert.False(manager.canUnlock("M1", new Dictionary<ConditionKind, object> { { ConditionKind.UserRank, 5 } }));
    }

    [Theory]
    [InlineData(Condition.CompareType.EQUALS, 5, true)]
    [InlineData(Condition.CompareType.EQUALS, 4, false)]
    [InlineData(Condition.CompareType.GREATERTHAN, 4, true)]
    [InlineData(Condition.CompareType.GREATERTHAN, 5, false)]
    [InlineData(Condition.CompareType.LESSTHAN, 6, true)]
    [InlineData(Condition.CompareType.LESSTHAN, 5, false)]
    public void NumberRulesCompareThePlayersValueWithTheirs(Condition.CompareType compare, int number, bool passes)
    {
        // The player's value 5 is the left side of the comparison: GREATERTHAN 4 holds and
        // GREATERTHAN 5 does not, so the comparisons are strict.
        Assert.Equal(passes, Rule(ConditionKind.UserRank, Condition.ValueType.INT, compare, number).canUnlock(5));
    }

    [Fact]
    public void TextRulesMatchWholeOrPart()
    {
        var m1 = new Mission { missionName = "M1" };
        // On text, CONTAINS passes when the player's string includes the rule's text, as AC3
        // within AC1;AC3; EQUALS needs the whole string to match.
        m1.conditionList.Add(Rule(ConditionKind.AircraftKindOwn, Condition.ValueType.STRING, Condition.CompareType.CONTAINS, text: "AC3"));
        var manager = Missions(m1);

        Assert.True(manager.canUnlock("M1", new Dictionary<ConditionKind, object> { { ConditionKind.AircraftKindOwn, "AC1;AC3" } }));
        Assert.False(manager.canUnlock("M1", new Dictionary<ConditionKind, object> { { ConditionKind.AircraftKindOwn, "AC1;AC2" } }));
        Assert.True(Rule(ConditionKind.AircraftKindOwn, Condition.ValueType.STRING, Condition.CompareType.EQUALS, text: "AC3").canUnlock("AC3"));
        Assert.False(Rule(ConditionKind.AircraftKindOwn, Condition.ValueType.STRING, Condition.CompareType.EQUALS, text: "AC3").canUnlock("AC1;AC3"));
    }

    [Fact]
    public void SettingsSaveTheirDefaultsAndEachChange()
    {
        // There is no StartGame here; one frame lets the settings singleton finish its startup.
        var settings = SettingHandler.Instance;
        Frames(1);
        var heard = new List<object>();
        Action<int> onMusic = v => heard.Add(v), onSound = v => heard.Add(v), onSensitive = v => heard.Add(v);
        Action<SettingHandler.ControlType> onControl = v => heard.Add(v);
        SettingHandler.OnMusicChanged += onMusic; SettingHandler.OnSoundChanged += onSound;
        SettingHandler.OnSensitiveChange += onSensitive; SettingHandler.OnControlTypeChange += onControl;
        settings.OnVibration += v => heard.Add(v);

        // The defaults are relative control, music and sound at 10, sensitivity 1 and vibration
        // on, and each is saved right away, with vibration stored as the integer 1.
        Assert.Equal(SettingHandler.ControlType.Relative, settings.controlType);
        Assert.Equal(new[] { 10, 10, 1 }, new[] { settings.music, settings.sound, settings.sensitive });
        Assert.True(settings.IsVibration);
        Assert.Equal(new[] { 10, 10, 1, 1 }, new[] { "SettingMusic", "SettingSound", "SettingSensitive", "VibrationSetting" }.Select(SaveLoadHandler.Load<int>));

        // ChangeControlType(1) maps to Touch; each change raises its event in call order, and the
        // heard list checks that order.
        settings.ChangeMusic(3); settings.ChangeSound(4); settings.ChangeSensitive(2); settings.ChangeControlType(1); settings.ChangeVibration(false);
        SettingHandler.OnMusicChanged -= onMusic; SettingHandler.OnSoundChanged -= onSound;
        SettingHandler.OnSensitiveChange -= onSensitive; SettingHandler.OnControlTypeChange -= onControl;

        Assert.Equal(new object[] { 3, 4, 2, SettingHandler.ControlType.Touch, false }, heard);
        // After Host.Reset the new instance must read the changed values back from the save, not
        // the defaults.
        Host.Reset();
        settings = SettingHandler.Instance;
        Frames(1);
        Assert.Equal(SettingHandler.ControlType.Touch, settings.controlType);
        Assert.Equal(new[] { 3, 4, 2 }, new[] { settings.music, settings.sound, settings.sensitive });
        Assert.False(settings.IsVibration);

        // The language list matches the localization library's list, and choosing its last entry
        // makes that language current.
        Assert.Equal(LocalizationManager.GetAllLanguages(true), settings.GetListLanguage());
        settings.ChangeLanguage(settings.GetListLanguage().Last());
        Assert.Equal(settings.GetListLanguage().Last(), LocalizationManager.CurrentLanguage);
        Assert.Equal(LocalizationManager.CurrentLanguage, settings.GetCurrentLanguage());
    }

    [Fact]
    public void BootEncryptsSavesCarriesOldOnesOverOnceAndCreatesTheHandlers()
    {
        StartGame();
        // A user info is saved before the boot controller wakes, so the migration has data to
        // carry over.
        var old = new UserInfo { name = "Ace", pilotRank = 4 };
        old.Save();
        var prefabs = new GameObject("Prefabs");
        // The prefabs sit under an inactive parent so their handler components don't wake while
        // they are only templates.
        prefabs.SetActive(false);
        var handlers = new[] { typeof(UserInfoHandler), typeof(AircraftHandler), typeof(WingmanHandler), typeof(DeviceHandler) }.Select(type =>
        {
            var prefab = new GameObject(type.Name);
            prefab.transform.SetParent(prefabs.transform);
            prefab.AddComponent(type);
            return prefab;
        }).ToArray();
        var holder = new GameObject("GameMasterController");
        holder.SetActive(false);
        var master = holder.AddComponent<GameMasterController>();
        // The prefab list is set by reflection while the controller is still inactive, before its
        // startup reads it.
        Host.Set(master, "prefabHandlers", handlers);
        int created = 0;
        master.OnCreateHandlerSuccess += () => created++;
        holder.SetActive(true);

        Frames(1);
        // After one frame, saves are encrypted with a non-empty password, the migration marker
        // exists, and the earlier rank 4 still loads.
        Assert.True(SaveGame.DefaultSettings.Encrypt);
        Assert.False(string.IsNullOrEmpty(SaveGame.DefaultSettings.EncryptionPassword));
        Assert.True(SaveLoadHandler.Exist("MigratedAllFiles"));
        Assert.Equal(4, SaveLoadHandler.Load<UserInfo>("UserInfo").pilotRank);
        // Only one handler exists after the first frame and all four after the next; the success
        // event fires one frame later, exactly once.
        Assert.Equal(1, holder.transform.childCount);
        Frames(1);
        Assert.Equal(4, holder.transform.childCount);
        Frames(1);
        Assert.Equal(1, created);
        // The first child created is the user info handler, and it has loaded the migrated name.
        Assert.Same(holder.transform.GetChild(0).GetComponent<UserInfoHandler>(), UserInfoHandler.Instance);
        Assert.Equal("Ace", UserInfoHandler.Instance.UserInfo.name);
    }

    [Fact]
    public void DataCheatButtonsGrantWhatTheySay()
    {
        StartGame();
        var cheat = DataCheat.Instance;
        cheat.aircraft = AircraftKind.Su34Fullback; cheat.wingman = WingmanKind.A10Warthog; cheat.device = DeviceKind.B52;
        var levels = CampainLevelManager.Instance.totalNormalLevel;
        var wallet = GameUnitWrapper.Instance;
        // Energy is raised by 200 first, and the baseline taken here shows that MinusEnergy takes
        // 160.
        wallet.AddEnergy(200);
        int energy = wallet.Energy;
        var su34 = AircraftHandler.Instance.GetAircraftInfo(AircraftKind.Su34Fullback);

        cheat.Open80Level();
        // After Open80Level the test expects index 5 passed, 6 unlocked and 7 still locking in
        // totalNormalLevel.
        Assert.Equal(new[] { LevelStateData.Passed, LevelStateData.Unlocked, LevelStateData.Locking }, new[] { levels[5].state, levels[6].state, levels[7].state });
        cheat.Open3LevelNormal();
        // Open3LevelNormal gives 3 stars at index 84 and none at 85.
        Assert.Equal(new[] { 3, 0 }, new[] { levels[84].numberOfStar, levels[85].numberOfStar });
        cheat.OpenAllSlot(); cheat.OpenAllAircraft(); cheat.OpenAllWingman(); cheat.Promote();
        cheat.PlusAircraftModule(); cheat.PlusAircraftCraft(); cheat.PlusGoldenAircraft(); cheat.PlusDeviceCraft();
        cheat.MinusEnergy(); cheat.PlusBell(); cheat.PlusCollectEventEnergy(); cheat.PlusEventEnergy();
        cheat.BuyAircraft(); cheat.BuyWingman(); cheat.BuyDevice(); cheat.CheatBuySubcription(); cheat.PlusBombardingScore();

        // Four slots are unlocked, aircraft and wingman kinds 0 to 4 are bought, and aircraft kind
        // 5 is not.
        Assert.Equal(4, SlotHandler.Instance.GetNumberOfUnlockedSlot());
        Assert.All(Enumerable.Range(0, 5), i => Assert.Equal(EquipmentState.Bought, AircraftHandler.Instance.GetAircraftInfo((AircraftKind)i).state));
        Assert.All(Enumerable.Range(0, 5), i => Assert.Equal(EquipmentState.Bought, WingmanHandler.Instance.GetWingmanInfo((WingmanKind)i).state));
        Assert.NotEqual(EquipmentState.Bought, AircraftHandler.Instance.GetAircraftInfo((AircraftKind)5).state);
        Assert.Equal(50, UserInfoHandler.Instance.UserInfo.tempHonorPoint);
        // The grants are fixed amounts: 20 modules, 100 crafts, 20 golden aircraft modules and 25
        // device crafts.
        Assert.Equal(new[] { 20, 100, 20, 25 }, new[] { (int)su34.moduleNumber, (int)su34.craftNumber, wallet.ModuleGoldenAircraft, (int)DeviceHandler.Instance.GetDeviceInfo(DeviceKind.Doppelganger).craftNumber });
        Assert.Equal(new[] { energy - 160, 13000, 1000 }, new[] { wallet.Energy, XmasEventManager.Instance.NumberOfBell, CombatEventManager.Instance.NumberOfEventEnergy });
        Assert.Equal(EquipmentState.Bought, su34.state);
        Assert.Equal(EquipmentState.Bought, WingmanHandler.Instance.GetWingmanInfo(WingmanKind.A10Warthog).state);
        Assert.Equal(EquipmentState.Bought, DeviceHandler.Instance.GetDeviceInfo(DeviceKind.B52).state);
        // The subscription cheat saves today's date from the game clock, and the bombarding score
        // of 300 also reaches the server log as end bombarding.
        Assert.Equal(DateTime1945.Now.Date, SaveLoadHandler.Load<DateTime>("PremiumStatusSubscription"));
        Assert.Equal(300, FakeLeaderboardHandler.Instance.GetUserLeaderboardScore(LeaderboardKind.Bombarding).score);
        Assert.Equal("end bombarding", GameServer.Find(AccountManager.Instance.Code).logs.Last());
    }

    [Fact]
    public void CheatCompletesTheCampaignTenSecondsIn()
    {
        StartGame();
        new GameObject("Cheat").AddComponent<Cheat>();
        var levels = CampainLevelManager.Instance.totalNormalLevel;

        // The Cheat component finishes the campaign between 9.9 and 10.1 seconds of run time:
        // level 99 is still locked before that point, and all 100 levels have 3 stars after it.
        Host.Run(9.9f);
        Assert.Equal(LevelStateData.Locking, levels[99].state);
        Host.Run(0.2f);
        Assert.All(levels.Take(100), level => Assert.Equal(3, level.numberOfStar));
    }

    [Fact]
    public void QuickTapsInsideTheAreaOpenTheCheatMenu()
    {
        StartGame();
        var cheat = new GameObject("Cheat").AddComponent<Cheat>();
        cheat.ActivateAreaSize = 0.2f;
        var wallet = GameUnitWrapper.Instance;
        var user = UserInfoHandler.Instance.UserInfo;
        var su34 = AircraftHandler.Instance.GetAircraftInfo(AircraftKind.Su34Fullback);
        Frames(1);
        // Taps sends three taps at one point, framesApart frames apart; Click presses a cheat menu
        // button by its label and then runs a frame.
        void Taps(Vector2 at, int framesApart) { for (int i = 0; i < 3; i++) { Host.Tap(at); Frames(framesApart); } }
        void Click(string button) { Host.Press("Cheat: " + button); Frames(1); }

        // Three taps 40 frames apart at the corner, and quick taps at two points farther away,
        // leave the menu closed, so Plus 100 Gem does nothing.
        Taps(new Vector2(100f, 100f), 40);
        Taps(new Vector2(1000f, 100f), 1);
        Taps(new Vector2(100f, 1800f), 1);
        Click("Plus 100 Gem");
        Assert.Equal(0, wallet.Gem);

        // Three taps one frame apart at that point open the menu, and its buttons then take
        // effect.
        Taps(new Vector2(100f, 100f), 1);
        Click("Plus 100 Gem");
        Click("Promote user rank");
        Click("Plus 100 craft su 34");
        Click("Open 40 Level");
        // The rank goes from 1 to 2, Open 40 Level passes index 39, and the test also expects the
        // Hellcat to be bought.
        Assert.Equal(new[] { 100, 2, 100 }, new[] { wallet.Gem, user.pilotRank, (int)su34.craftNumber });
        Assert.Equal(LevelStateData.Passed, CampainLevelManager.Instance.totalNormalLevel[39].state);
        Assert.Equal(EquipmentState.Bought, AircraftHandler.Instance.GetAircraftInfo(AircraftKind.GrummanF6FHellcat).state);
        // Once the menu is closed its buttons have no effect, so the gem count stays at 100.
        Click("Close Cheat Menu");
        Click("Plus 100 Gem");
        Assert.Equal(100, wallet.Gem);

        // ShowSRDebugger makes the SRDebugger panel visible.
        cheat.ShowSRDebugger();
        Assert.True(SRDebug.Instance.IsDebugPanelVisible);
    }
}
