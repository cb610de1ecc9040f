/*
 * Exercises the bell-collecting event through XmasEventManager and XmasEventInfoWrapper. Each test
 * launches through StartEvent, which resets the host, pins GameServer.UtcNow to a fixed instant
 * and runs one frame. Saved data outlives the reset, so a second StartEvent checks what was
 * persisted. Within a test time moves only when At is called again, which is how the window, the
 * daily cap and the offers are probed at chosen hours. The last test wires an offer label to a
 * countdown clock on one inactive object.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

public class CollectEventTests : GameTest
{
    /// <summary>Moves the trusted clock to a local date and time.</summary>
    static void At(int year, int month, int day, int hour = 12)
    {
        // Converted to UTC once; the lambda returns this fixed value, so time stands still between
        // At calls.
        var utc = new DateTime(year, month, day, hour, 0, 0, DateTimeKind.Local).ToUniversalTime();
        GameServer.UtcNow = () => utc;
    }

    /// <summary>A launch on a day of the event (Wednesday 2019-05-01) or on the given day.</summary>
    static XmasEventManager StartEvent(int month = 5, int day = 1)
    {
        // The reset comes first, so each call is a new launch that reloads saved progress.
        Host.Reset();
        At(2019, month, day);
        StartGame();
        var xmas = XmasEventManager.Instance;
        // The menu holds the equipment handlers, started before any milestone is paid.
        var handlers = new MonoBehaviour[] { AircraftHandler.Instance, WingmanHandler.Instance, DeviceHandler.Instance };
        Frames(1);
        return xmas;
    }

    [Fact]
    public void BellsAreSavedAnnouncedTalliedAndScored()
    {
        var xmas = StartEvent();
        int changed = 0, newDatum = 0;
        xmas.OnNumberOfBellChanged += () => changed++;
        xmas.OnGetNewDatum += () => newDatum++;

        // Bells flagged true go to the daily tally (30 of the 55), and 30 stays under the first
        // milestone of 50; the further 25 crosses it, raising OnGetNewDatum once.
        xmas.PlusBell(30, true);
        Assert.Equal(0, newDatum);
        xmas.PlusBell(25);

        Assert.Equal(55, xmas.NumberOfBell);
        Assert.Equal(55, SaveLoadHandler.Load<int>("NumberOfCollectEnergyGot"));
        Assert.Equal(2, changed);
        Assert.Equal(1, newDatum);
        Assert.Equal(30, xmas.XmasBellInfo.numberOfBellGetPerday);
        Assert.Equal(55, GameServer.Find(AccountManager.Instance.Code).scores[(int)LeaderboardType.Event]);
    }

    [Fact]
    public void MilestonesFollowTheBellsAndTheClaimedPointer()
    {
        var xmas = StartEvent();
        Assert.Equal(-1, xmas.GetCurrentDatum());

        // 460 bells pass the thresholds 50 through 450, milestone index 4; with index 1 claimed,
        // 2, 3 and 4 remain.
        xmas.PlusBell(460);
        xmas.SetRewardDatumPointClaimed(1);
        xmas.SaveRewardDatumPointClaimed();

        Assert.Equal(4, xmas.GetCurrentDatum());
        Assert.True(xmas.IsGetNewDatum());
        Assert.Equal(3, xmas.NumberOfRewardCanClaim());
        Assert.Equal(new[] { 2, 3, 4 }, xmas.GetRewardIdCanGet());

        // A relaunch reloads the pointer and the bell count saved above.
        xmas = StartEvent();
        Assert.Equal(1, xmas.GetRewardDatumPointClaimed());
        Assert.Equal(460, xmas.NumberOfBell);
    }

    [Fact]
    public void OutsideTheWindowProgressIsResetInsideItIsKept()
    {
        var xmas = StartEvent();
        xmas.PlusBell(120, true);
        xmas.GetRewardIdCanGet();
        // 120 bells pass the first two milestones; the claim follows GetRewardIdCanGet, as every
        // claim here does, and leaves the pointer at 0.
        xmas.ClaimReward(0);

        Assert.True(xmas.IsInEvent());
        Assert.Equal(new DateTime(2019, 4, 23), xmas.GetStartDate());
        Assert.Equal(new DateTime(2019, 5, 12), xmas.GetEndDate());
        Assert.Equal(120, xmas.NumberOfBell);
        Assert.Equal(0, xmas.GetRewardDatumPointClaimed());

        // On the end date itself the event reads as both opened and closed but not running, and
        // the progress getters return reset values.
        At(2019, 5, 12);
        Assert.True(xmas.IsEventOpen());
        Assert.True(xmas.IsEventClosed());
        Assert.False(xmas.IsInEvent());
        Assert.Equal(0, xmas.NumberOfBell);
        Assert.Equal(-1, xmas.GetRewardDatumPointClaimed());
        Assert.Equal(0, xmas.XmasBellInfo.numberOfBellGetPerday);

        // A launch the day before the start finds the event not open, yet PlusBell still adds.
        xmas = StartEvent(4, 22);
        Assert.False(xmas.IsEventOpen());
        Assert.False(xmas.IsInEvent());
        xmas.PlusBell(5);
        Assert.Equal(5, xmas.NumberOfBell);
    }

    [Fact]
    public void ClaimingAMilestonePaysItAnnouncesAndSavesThePointer()
    {
        var xmas = StartEvent();
        int claimed = 0;
        xmas.OnClaimedReward += () => claimed++;
        xmas.PlusBell(60);
        var ids = xmas.GetRewardIdCanGet();

        // At 60 bells only milestone 0 is reached; its claim returns one item of 5 aircraft
        // modules, saves pointer 0 and leaves nothing to claim until 100.
        var items = xmas.ClaimReward(ids[0]);

        var item = Assert.Single(items);
        Assert.Equal(GameUnit.ModuleAircraft, item.kind);
        Assert.Equal(5, item.amount);
        Assert.Equal(5, (int)AircraftHandler.Instance.GetAircraftInfo((AircraftKind)item.kindOfModule).moduleNumber);
        Assert.Equal(1, claimed);
        Assert.Equal(0, SaveLoadHandler.Load<int>("CollectEventRewardDatumPoint"));
        Assert.Empty(xmas.GetRewardIdCanGet());
        Assert.Equal("Claim Event", GameServer.Find(AccountManager.Instance.Code).logs.Last());
    }

    [Fact]
    public void AnOwnedWingmanOrAircraftMilestoneIsPaidInModules()
    {
        var xmas = StartEvent();
        WingmanHandler.Instance.Buy(WingmanKind.A10Warthog);
        AircraftHandler.Instance.Buy(AircraftKind.GrummanF6FHellcat);
        // 2100 bells reach the last threshold; setting the pointer just below each row lets rows 7
        // and 11 be claimed on their own.
        xmas.PlusBell(2100);
        xmas.SetRewardDatumPointClaimed(6);
        xmas.GetRewardIdCanGet();

        // With the wingman and aircraft already owned, these claims return no items, yet each adds
        // 20 modules to the owned equipment.
        Assert.Empty(xmas.ClaimReward(7));
        xmas.SetRewardDatumPointClaimed(10);
        Assert.Empty(xmas.ClaimReward(11));

        Assert.Equal(20, (int)WingmanHandler.Instance.GetWingmanInfo(WingmanKind.A10Warthog).moduleNumber);
        Assert.Equal(20, (int)AircraftHandler.Instance.GetAircraftInfo(AircraftKind.GrummanF6FHellcat).moduleNumber);
    }

    [Fact]
    public void TheDailyTallyCapsAt750AndStartsOverNextDay()
    {
        var xmas = StartEvent();
        xmas.PlusBell(700, true);
        Assert.False(xmas.IsGetMaxBellPerDay());
        // 700 plus 50 flagged bells reach the daily cap of 750 exactly.
        xmas.PlusBell(50, true);
        Assert.True(xmas.IsGetMaxBellPerDay());

        // The next day's launch starts the tally at 0.
        xmas = StartEvent(5, 2);
        Assert.False(xmas.IsGetMaxBellPerDay());
        Assert.Equal(0, xmas.XmasBellInfo.numberOfBellGetPerday);
    }

    [Fact]
    public void OffersAreBellsOnEventWeekendsAndEquipmentAfterTheEvent()
    {
        var xmas = StartEvent();
        Assert.False(xmas.IsShowOfferWeekend());
        Assert.Null(xmas.GetOffer());

        At(2019, 4, 27, 15);
        // A weekend afternoon yields a bell offer that ends at the midnight after Sunday.
        var weekend = xmas.GetOffer();
        Assert.True(xmas.IsShowOfferWeekend());
        Assert.Equal(OfferKind.XmasBells, weekend.kind);
        Assert.Equal(new DateTime(2019, 4, 29), weekend.endDate);
        At(2019, 4, 28, 23);
        // The same offer is returned while it lasts; ResetOffer builds a new one, and at that
        // midnight none is given.
        Assert.Same(weekend, xmas.GetOffer());
        xmas.ResetOffer();
        Assert.NotSame(weekend, xmas.GetOffer());
        At(2019, 4, 29, 0);
        Assert.Null(xmas.GetOffer());

        At(2019, 5, 14);
        // Two days after the end no offer is given yet; on the later weekend the equipment offer
        // runs to the following Monday.
        Assert.True(xmas.IsCloseOfferXmasEquipment());
        Assert.Null(xmas.GetOffer());
        At(2019, 5, 18);
        Assert.True(xmas.IsShowOfferEquipment());
        var equipment = xmas.GetOffer();
        Assert.Equal(OfferKind.XmasEquipment, equipment.kind);
        Assert.Equal(new DateTime(2019, 5, 20), equipment.endDate);

        Assert.Equal(AircraftKind.GrummanF6FHellcat, xmas.GetAircraftSellInOffer());
        Assert.Equal(WingmanKind.A10Warthog, xmas.GetWingmanSellInOffer());
        Assert.Equal(DeviceKind.BouncingShot, xmas.GetDeviceSellInOffer());
        WingmanHandler.Instance.Buy(WingmanKind.A10Warthog);
        // States follow the order aircraft, wingman, device; buying the wingman turns its entry
        // false.
        Assert.Equal(new[] { true, false, true }, xmas.GetStateOfOfferEquipment());
    }

    [Fact]
    public void TheSheetsGiveRewardsThresholdsMissionBellsAndProducts()
    {
        var xmas = StartEvent();
        var module = XmasEventInfoWrapper.GetXmasReward(4);
        Assert.Equal(new object[] { "GameUnit", (int)GameUnit.ModuleAircraft, 10, 2, -1 },
            new object[] { module.kindOfEnum, module.kindOfReward, module.number, module.numberOfKind, module.kindOfDeterminedModule });
        var device = XmasEventInfoWrapper.GetXmasReward(3);
        Assert.Equal(new object[] { "DeviceKind", (int)DeviceKind.BouncingShot, 1, -1 },
            new object[] { device.kindOfEnum, device.kindOfReward, device.number, device.kindOfDeterminedModule });
        DeviceHandler.Instance.Buy(DeviceKind.BouncingShot);
        device = XmasEventInfoWrapper.GetXmasReward(3);
        Assert.Equal(new object[] { (int)GameUnit.ModuleDevice, 20, (int)DeviceKind.BouncingShot },
            new object[] { device.kindOfReward, device.number, device.kindOfDeterminedModule });

        // Cumulative bell thresholds, one per milestone index.
        Assert.Equal(new[] { 50, 100, 200, 300, 450, 600, 800, 1000, 1250, 1500, 1800, 2100 }, XmasEventInfoWrapper.GetPointEachDatum());
        Assert.Equal(10, XmasEventInfoWrapper.GetNumberOfBellWhenCompleteMission("Campaign"));
        Assert.Equal("package_xmas_bell_1", XmasEventInfoWrapper.GetIAPProductID(XmasIAPKind.Bell_1));
        Assert.Equal(300, XmasEventInfoWrapper.GetNumberOfBellToBuy(XmasIAPKind.Bell_2));
    }

    /// <summary>
    /// Label, clock and text share one object and are wired while it is inactive.
    /// </summary>
    static XmasSetOfferEndTime BuildOfferLabel(out TextMeshProUGUI text)
    {
        var go = new GameObject("OfferEndTime");
        go.SetActive(false);
        var label = go.AddComponent<XmasSetOfferEndTime>();
        var clock = go.AddComponent<ClockCountDownToTargetDay>();
        text = go.AddComponent<TextMeshProUGUI>();
        Host.Set(clock, "txtTimer", text);
        Host.Set(label, "countDown", clock);
        go.SetActive(true);
        return label;
    }

    [Fact]
    public void TheOfferLabelHidesWithoutAnOfferAndCountsDownToItsEnd()
    {
        StartEvent();
        var none = BuildOfferLabel(out _);
        Frames(1);
        // Without an offer the label turns its own object off after one frame.
        Assert.False(none.gameObject.activeSelf);

        At(2019, 4, 28, 15);
        var label = BuildOfferLabel(out var text);
        Frames(2);

        Assert.True(label.gameObject.activeSelf);
        // At Sunday 15:00 the weekend offer ends at the next midnight, nine hours away.
        Assert.Equal("09:00:00", text.text);
    }
}
