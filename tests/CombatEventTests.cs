/*
 * Exercises the combat event through CombatEventManager and CombatEventWrapper: the event-energy
 * balance and daily cap, the window and offers read from GameServer.UtcNow, the boss parts and
 * their rewards, and the offer label. Events launches the game and runs one frame. Relaunch
 * follows each change that must persist, so assertions on the reloaded Instance check what was
 * saved. At builds a lambda that converts the local moment to UTC on every read.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

public class CombatEventTests : GameTest
{
    /// <summary>Moves the trusted clock to a local date and time.</summary>
    static void At(int year, int month, int day, int hour = 12)
    {
        DateTime local = new DateTime(year, month, day, hour, 0, 0, DateTimeKind.Local);
        GameServer.UtcNow = () => local.ToUniversalTime();
    }

    /// <summary>The menu scene: the event manager beside the equipment handlers, started.</summary>
    static CombatEventManager Events()
    {
        StartGame();
        var events = CombatEventManager.Instance;
        var scene = new MonoBehaviour[] { AircraftHandler.Instance, WingmanHandler.Instance, DeviceHandler.Instance };
        Frames(1);
        return events;
    }

    [Fact]
    public void EventEnergyIsLoadedChangedSavedAndCheckedByTheBalance()
    {
        var events = Events();
        Assert.Equal(0, events.NumberOfEventEnergy);

        events.PlusEventEnergy(1500);
        events.MinusEventEnergy(400);

        // 1500 less 400 leaves 1100; the check passes at exactly 1100 and fails one above.
        Assert.True(events.CheckEventEnergyEnoughToDoSomeThing(1100));
        Assert.False(events.CheckEventEnergyEnoughToDoSomeThing(1101));
        Relaunch();
        Assert.Equal(1100, CombatEventManager.Instance.NumberOfEventEnergy);
    }

    [Fact]
    public void CampaignEnergyCountsTowardTheDailyCapWhichRestartsOnANewDay()
    {
        At(2019, 3, 20);
        var events = Events();

        // Only flagged energy counts toward the daily cap: 700 plus 50 flagged reach 750, while
        // the unflagged 500 only adds to the balance of 1250.
        events.PlusEventEnergy(700, true);
        events.PlusEventEnergy(500);
        Assert.False(events.IsGetMaxBellPerDay());
        events.PlusEventEnergy(50, true);
        Assert.True(events.IsGetMaxBellPerDay());
        Assert.Equal(1250, events.NumberOfEventEnergy);

        At(2019, 3, 21);
        // A new date restarts the tally at 30 within the same session.
        events.PlusEventEnergy(30, true);
        Assert.Equal(30, events.EventEnergyGotPerDay.numberOfEventEnergyGotCurrentDay);
        Host.Reset();
        At(2019, 3, 22);
        StartGame();
        // A later launch stamps its own date and clears the cap.
        Assert.Equal(new DateTime(2019, 3, 22), CombatEventManager.Instance.EventEnergyGotPerDay.currentDate);
        Assert.False(CombatEventManager.Instance.IsGetMaxBellPerDay());
    }

    [Fact]
    public void TheEventWindowFollowsTheTrustedClock()
    {
        var events = Events();
        Assert.Equal(new DateTime(2019, 3, 18), events.GetStartDate());
        Assert.Equal(new DateTime(2019, 4, 1), events.GetEndDate());

        // Local 23:00 the day before the start is outside the window; local midnight on the start
        // day is inside.
        At(2019, 3, 17, 23);
        Assert.False(events.IsEventOpen());
        Assert.False(events.IsInEvent());
        At(2019, 3, 18, 0);
        Assert.True(events.IsInEvent());
        // The close is probed with UTC instants directly: one minute before midnight UTC on the
        // end date is still open, and midnight is closed.
        GameServer.UtcNow = () => new DateTime(2019, 3, 31, 23, 59, 0, DateTimeKind.Utc);
        Assert.False(events.IsEventClosed());
        GameServer.UtcNow = () => new DateTime(2019, 4, 1, 0, 0, 0, DateTimeKind.Utc);
        Assert.True(events.IsEventClosed());
        Assert.False(events.IsInEvent());
    }

    [Fact]
    public void EnergyOfferRunsOnWeekendsAndTheFirstTwoDays()
    {
        At(2019, 3, 23, 15);
        var events = Events();

        // A Saturday-afternoon launch gets the energy offer, ending on Monday.
        var offer = events.GetOffer();
        Assert.Equal(OfferKind.CombatEnergy, offer.kind);
        Assert.Equal(new DateTime(2019, 3, 25), offer.endDate);
        Assert.Equal(new DateTime(2019, 3, 25), events.GetEndOfOffer());
        Assert.False(events.IsShowEquipmentOffer());

        At(2019, 3, 20);
        // The offer is kept even after the clock moves to a weekday. Once ResetOffer drops it, the
        // third day of the event gets none, while the second day gets one ending on the third.
        Assert.Same(offer, events.GetOffer());
        events.ResetOffer();
        Assert.Null(events.GetOffer());
        At(2019, 3, 19, 10);
        Assert.Equal(new DateTime(2019, 3, 20), events.GetOffer().endDate);
        Assert.Equal(new DateTime(2019, 3, 20), events.GetEndOfOffer());
    }

    [Fact]
    public void EquipmentOfferRunsStrictlyInsideItsDatesAfterTheEventAndTracksWhatIsBought()
    {
        At(2019, 4, 6);
        var events = Events();

        // After the event ends, a weekend offers equipment until Monday, with all three items
        // unsold.
        var offer = events.GetOffer();
        Assert.Equal(OfferKind.CombatEquipment, offer.kind);
        Assert.Equal(new DateTime(2019, 4, 8), events.GetEndOfOffer());
        Assert.Equal(new[] { true, true, true }, events.GetStateOfOfferEquipment());
        AircraftHandler.Instance.Buy(events.GetAircraftSellInOffer());
        DeviceHandler.Instance.Buy(events.GetDeviceSellInOffer());
        Assert.Equal(WingmanKind.A10Warthog, events.GetWingmanSellInOffer());
        // Buying the offered aircraft and device turns their entries false; the wingman stays
        // true.
        Assert.Equal(new[] { false, true, false }, events.GetStateOfOfferEquipment());

        // A weekday after the end gets no equipment offer, and during the event
        // IsShowEquipmentOffer is false.
        At(2019, 4, 4);
        events.ResetOffer();
        Assert.Null(events.GetOffer());
        At(2019, 3, 21);
        Assert.False(events.IsShowEquipmentOffer());
    }

    [Fact]
    public void TheBossIsBuiltFromTheSheetChangedSavedAndClampedOnLoad()
    {
        var events = Events();
        var boss = events.CombatEventBoss;
        // Twelve parts named 0 to 11, all alive; the last has 75000 HP.
        Assert.Equal(Enumerable.Range(0, 12).Select(i => i.ToString()), boss.listEnemies.Select(p => p.id));
        Assert.Equal(75000, boss.listEnemies[11].currentHp);
        Assert.All(boss.listEnemies, p => Assert.Equal(EnemyStates.Live, p.state));

        // HP of 0 or below marks a part dead and claimable, while 100 leaves it alive. The list
        // shows 2 and 5, and the server copy holds the state as text.
        events.ChangeHpGunStock(2, 0);
        events.ChangeHpGunStock(5, -10);
        events.ChangeHpGunStock(7, 100);
        // Written straight into the loaded list, not through ChangeHpGunStock; after save and
        // relaunch, part 0 reads 20000 instead.
        boss.listEnemies[0].currentHp = 999999;

        Assert.Equal(new[] { 2, 5 }, events.GetListRewardIDCanClaim());
        Assert.Equal("Dead", events.combatEventBossStateServer.listEnemies[5].state);
        Assert.Equal(100, events.combatEventBossStateServer.listEnemies[7].currentHp);
        events.Save();
        Relaunch();
        boss = CombatEventManager.Instance.CombatEventBoss;
        Assert.Equal(EnemyStates.Dead, boss.listEnemies[2].state);
        Assert.Equal(100, boss.listEnemies[7].currentHp);
        Assert.Equal(20000, boss.listEnemies[0].currentHp);
    }

    [Fact]
    public void AFightCostsOneThousandEnergyOrChangesNothing()
    {
        var events = Events();
        events.PlusEventEnergy(1500);

        // A fight with 1500 takes 1000 and saves 500 under NumberOfBowlGot; a second fight with
        // 500 is refused and leaves the balance unchanged.
        Assert.True(events.FightBoss());
        Assert.Equal(500, SaveLoadHandler.Load<int>("NumberOfBowlGot"));
        Assert.False(events.FightBoss());
        Assert.Equal(500, events.NumberOfEventEnergy);
    }

    [Fact]
    public void ClaimingAPartPaysItsRowMarksItMovesThePointerAndLogs()
    {
        var events = Events();
        var aircrafts = AircraftHandler.Instance;
        Assert.Empty(events.GetListRewardIDCanClaim());
        events.ChangeHpGunStock(0, 0);
        events.ChangeHpGunStock(3, 0);
        events.ChangeHpGunStock(7, 0);
        // Total modules of the aircraft in use, so the claim's +5 can be checked without knowing
        // which aircraft gets it.
        int modules = aircrafts.GetAircraftIndexThatUsingInGame().Sum(i => (int)aircrafts.GetAircraftInfo((AircraftKind)i).moduleNumber);

        var items = events.ClaimReward(0);
        Assert.Equal(GameUnit.ModuleAircraft, items.Single().kind);
        Assert.Equal(modules + 5, aircrafts.GetAircraftIndexThatUsingInGame().Sum(i => (int)aircrafts.GetAircraftInfo((AircraftKind)i).moduleNumber));
        Assert.Contains("Claim Event", GameServer.Find(AccountManager.Instance.Code).logs.Last());

        // Row 3 grants the device itself, so the claim returns no items and the device becomes
        // Bought. The pointer moves to 3 and part 3 is marked collected, as the relaunch shows.
        Assert.Empty(events.ClaimReward(3));
        Assert.Equal(EquipmentState.Bought, DeviceHandler.Instance.GetDeviceInfo(DeviceKind.BouncingShot).state);
        Assert.Equal(new[] { 7 }, events.GetListRewardIDCanClaim());
        Relaunch();
        Assert.Equal(3, CombatEventManager.Instance.GetRewardDatumPointClaimed());
        Assert.True(CombatEventManager.Instance.CombatEventBoss.listEnemies[3].isCollectReward);
    }

    [Fact]
    public void SheetRowsDecodeAndAnOwnedItemPastThePointerTurnsIntoModules()
    {
        var events = Events();
        var module = CombatEventWrapper.GetReward(4);
        // Row 4 decodes as 10 aircraft modules over 2 kinds, and row 7 as one A10Warthog wingman.
        Assert.Equal(new object[] { "GameUnit", (int)GameUnit.ModuleAircraft, 10, 2 }, new object[] { module.kindOfEnum, module.kindOfReward, module.number, module.numberOfKind });
        var wingman = CombatEventWrapper.GetReward(7);
        Assert.Equal(new object[] { "WingmanKind", (int)WingmanKind.A10Warthog, 1, -1 }, new object[] { wingman.kindOfEnum, wingman.kindOfReward, wingman.number, wingman.kindOfDeterminedModule });
        // Owned, the device and wingman rows past the pointer pay modules; claiming the wingman's adds them to it.
        WingmanHandler.Instance.Buy(WingmanKind.A10Warthog);
        DeviceHandler.Instance.Buy(DeviceKind.BouncingShot);
        var (device, ace) = (CombatEventWrapper.GetReward(3), WingmanHandler.Instance.GetWingmanInfo(WingmanKind.A10Warthog));
        Assert.Equal(((int)GameUnit.ModuleDevice, CombatEventRewardSheet.Get(3).number, (int)DeviceKind.BouncingShot), (device.kindOfReward, device.number, device.kindOfDeterminedModule));
        wingman = CombatEventWrapper.GetReward(7);
        Assert.Equal(((int)GameUnit.ModuleWingman, CombatEventRewardSheet.Get(7).number, (int)WingmanKind.A10Warthog), (wingman.kindOfReward, wingman.number, wingman.kindOfDeterminedModule));
        (int modules, _) = (ace.moduleNumber, events.CombatEventBoss); // the screen reads the boss before any claim
        Assert.Empty(events.ClaimReward(7));
        // Claiming row 7 adds that row's module count to the wingman, and row 3, no longer past
        // the pointer, reads a count of 1.
        Assert.Equal((modules + wingman.number, 1), ((int)ace.moduleNumber, CombatEventWrapper.GetReward(3).number));

        AircraftHandler.Instance.Buy(AircraftKind.XP55Ascender);
        // With the aircraft owned, row 11 pays 20 of its modules while the pointer is at 10; at 11
        // it reads a count of 1.
        events.SetDatumPointGot(10);
        var aircraft = CombatEventWrapper.GetReward(11);
        Assert.Equal(new object[] { "AircraftKind", (int)GameUnit.ModuleAircraft, 20, (int)AircraftKind.XP55Ascender }, new object[] { aircraft.kindOfEnum, aircraft.kindOfReward, aircraft.number, aircraft.kindOfDeterminedModule });
        events.SetDatumPointGot(11);
        Assert.Equal(1, CombatEventWrapper.GetReward(11).number);
        var chestRow = CombatEventRewardSheet.Get(2);
        // Editing the sheet row in place changes the next decode, so GetReward reads the row on
        // each call.
        chestRow.reward = "Chest";
        chestRow.kindOfModule = "Silver";
        Assert.Equal((int)ChestKind.Silver, CombatEventWrapper.GetReward(2).kindOfReward);

        Assert.Equal(200, CombatEventWrapper.GetDamageOfEnemy(4));
        Assert.Equal(75000, CombatEventWrapper.GetHpOfEnemy(11));
        // Gold and gem ranges come back as two-element min, max arrays.
        Assert.Equal(new[] { 30, 90 }, CombatEventWrapper.GetGoldMinMax(8));
        Assert.Equal(new[] { 1, 4 }, CombatEventWrapper.GetGemMinMax(8));
        Assert.Equal("package_combat_energy_2", CombatEventWrapper.GetIAPProductID(CombatEventIAPKind.Energy_2));
        Assert.Equal(6000, CombatEventWrapper.GetNumberOfBellToBuy(CombatEventIAPKind.Energy_3));
    }

    /// <summary>What the scene holds: the label with its countdown clock and the clock's text.</summary>
    static (GameObject, TextMeshProUGUI) OfferLabel()
    {
        // Built inactive so the clock and label are wired before they start; one frame then runs
        // so the label can decide whether to show.
        var label = new GameObject("OfferEndDate");
        label.SetActive(false);
        var clock = label.AddComponent<ClockCountDownToTargetDay>();
        var text = label.AddComponent<TextMeshProUGUI>();
        Host.Set(clock, "txtTimer", text);
        Host.Set(label.AddComponent<CombatEventOfferEndDate>(), "countDown", clock);
        label.SetActive(true);
        Frames(1);
        return (label, text);
    }

    [Fact]
    public void TheOfferLabelHidesWithoutAnOfferElseCountsDownToItsEnd()
    {
        At(2019, 3, 21, 15);
        StartGame();
        var (hidden, _) = OfferLabel();
        // On the fourth day of the event, a weekday, no offer exists and the label hides.
        Assert.False(hidden.activeSelf);

        At(2019, 3, 18, 15);
        var (label, text) = OfferLabel();
        Assert.True(label.activeSelf);
        // On the first day at 15:00 the energy offer exists and the clock reads 09:00:00.
        Assert.Equal("09:00:00", text.text);
    }
}
