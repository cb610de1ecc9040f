/*
 * Checks ShopHandler across launches of the game, each set at noon of a chosen local day by
 * replacing GameServer.UtcNow before StartGame. What the shop saves through SaveLoadHandler
 * outlives Launch, so a later launch on the same day loads earlier offers, purchases and counters,
 * while MoveTo alone changes the day under a running game. The tests cover the daily module
 * offers, buying with gold and gems, chests bought through BuyCombo and the ads counter, store
 * purchases that credit only once EasyMobile.InAppPurchasing answers paid, the rank offer's timing
 * and the five-star pack.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests : GameTest
{
    /// <summary>A launch at noon of a local day of 2019 (May 1 is a Wednesday), the shop started.</summary>
    static ShopHandler Launch(int month, int day, Action<ShopHandler> beforeStart = null)
    {
        Host.Reset();
        MoveTo(month, day);
        StartGame();
        var shop = ShopHandler.Instance;
        // beforeStart runs before Frames(1), so handlers it adds also see the events raised on
        // that frame; a first launch counts one OnResetShopModule that way.
        beforeStart?.Invoke(shop);
        Frames(1);
        return shop;
    }

    /// <summary>Moves the trusted clock to noon of a local day of 2019.</summary>
    static void MoveTo(int month, int day)
    {
        var local = new DateTime(2019, month, day, 12, 0, 0, DateTimeKind.Local);
        // Noon keeps the chosen local day clear of midnight; the clock hands it out as UTC.
        GameServer.UtcNow = () => local.ToUniversalTime();
    }

    /// <summary>
    /// Purchases append a line to the account's server log, such as "Gold -500 buy module"; this
    /// reads the latest one.
    /// </summary>
    static string LastServerLog() => GameServer.Find(AccountManager.Instance.Code).logs.Last();

    [Fact]
    public void ModuleOffersAreBuiltForTheRankKeptUntilTheirDayAndRebuiltEachNewDay()
    {
        int resets = 0;
        var shop = Launch(5, 1, s => s.OnResetShopModule += () => resets++);

        Assert.Equal(1, resets);
        // The saved day is the day after the launch: offers built on launch day N are kept until
        // day N + 1, when the next launch rebuilds them and saves N + 2.
        Assert.Equal(new DateTime(2019, 5, 2), SaveLoadHandler.Load<DateTime>("ShopCurrentDay"));
        // Rank 1 unlocks exactly three of the aircraft, wingmen and devices used in game.
        Assert.Equal(new[] { AircraftKind.BoeingP26Peashooter, AircraftKind.GrummanF6FHellcat, AircraftKind.P51Mustang }, shop.listItemModuleAircraftInShop.Keys.OrderBy(k => k));
        Assert.Equal(new[] { WingmanKind.P47Thunderbolt, WingmanKind.A10Warthog, WingmanKind.XF85Goblin }, shop.listItemModuleWingmanInShop.Keys.OrderBy(k => k));
        Assert.Equal(new[] { DeviceKind.B52, DeviceKind.BouncingShot, DeviceKind.Missile }, shop.listItemModuleDeviceInShop.Keys.OrderBy(k => k));
        // At rank 1 each aircraft offer is 5 modules for 500 gold.
        Assert.All(shop.listItemModuleAircraftInShop.Values, m => Assert.Equal((5, 500), (m.NumberOfModule, m.GoldToBuy)));
        Assert.Equal(3, SaveLoadHandler.Load<Dictionary<DeviceKind, ItemModule>>("ListModuleDeviceInShop").Count);

        // The same day keeps the saved offers; the day they were made for rebuilds them.
        GameUnitWrapper.Instance.AddMoney(500);
        shop.BuyModuleAircraft(AircraftKind.P51Mustang);
        resets = 0;
        shop = Launch(5, 1, s => s.OnResetShopModule += () => resets++);
        // Same day as the saved offers: no rebuild, and the bought offer stays bought.
        Assert.Equal(0, resets);
        Assert.True(shop.listItemModuleAircraftInShop[AircraftKind.P51Mustang].IsBought);
        shop = Launch(5, 2, s => s.OnResetShopModule += () => resets++);
        Assert.Equal(1, resets);
        Assert.False(shop.listItemModuleAircraftInShop[AircraftKind.P51Mustang].IsBought);
        Assert.Equal(new DateTime(2019, 5, 3), SaveLoadHandler.Load<DateTime>("ShopCurrentDay"));

        // A day starting while the game runs rebuilds them for the new rank and resets the ads combo.
        UserInfoHandler.Instance.UserInfo.AddRank();
        shop.BuyCombo(3);
        // No relaunch here: one frame of the running game is enough for the new day to rebuild the
        // offers at rank 2, where a wingman offer holds 10 modules, and to set the ads counter
        // advanced by BuyCombo(3) back to 0.
        MoveTo(5, 3);
        Frames(1);
        Assert.Equal(2, resets);
        Assert.All(shop.listItemModuleWingmanInShop, m => Assert.Equal(10, m.Value.NumberOfModule));
        Assert.All(shop.listItemModuleWingmanInShop.Keys, k => Assert.True(WingmanInfoInitSheet.Get((int)k).rankToUnlock <= 2));
        Assert.Equal(new DateTime(2019, 5, 4), SaveLoadHandler.Load<DateTime>("ShopCurrentDay"));
        Assert.Equal(0, shop.GetCurrentShopAdsIndex());
    }

    [Fact]
    public void BuyingAModuleOfferPaysGoldMarksItSavesAndAddsTheModules()
    {
        var shop = Launch(5, 1);
        var wallet = GameUnitWrapper.Instance;
        var offer = shop.listItemModuleAircraftInShop[AircraftKind.GrummanF6FHellcat];
        int modules = AircraftHandler.Instance.GetAircraftInfo(AircraftKind.GrummanF6FHellcat).moduleNumber;
        int deviceModules = DeviceHandler.Instance.GetDeviceInfo(DeviceKind.Missile).moduleNumber;

        // With no gold the purchase returns false and leaves both the offer and the module count
        // unchanged.
        Assert.False(shop.BuyModuleAircraft(AircraftKind.GrummanF6FHellcat));
        Assert.False(offer.IsBought);
        Assert.Equal(modules, (int)AircraftHandler.Instance.GetAircraftInfo(AircraftKind.GrummanF6FHellcat).moduleNumber);

        // Paying the 500 price out of 507 leaves 7, showing that exactly the price was taken.
        wallet.AddMoney(offer.GoldToBuy + 7);
        Assert.True(shop.BuyModuleAircraft(AircraftKind.GrummanF6FHellcat));
        Assert.Equal(7, wallet.Money);
        Assert.True(offer.IsBought);
        Assert.Equal(modules + 5, (int)AircraftHandler.Instance.GetAircraftInfo(AircraftKind.GrummanF6FHellcat).moduleNumber);
        Assert.Equal("Gold -500 buy module", LastServerLog());
        Assert.True(SaveLoadHandler.Load<Dictionary<AircraftKind, ItemModule>>("ListModuleAircraftInShop")[AircraftKind.GrummanF6FHellcat].IsBought);

        // The wingman and device offers together cost 700, so the wallet is back to 7 after both.
        wallet.AddMoney(400 + 300);
        Assert.True(shop.BuyModuleWingman(WingmanKind.A10Warthog));
        Assert.True(shop.BuyModuleDevice(DeviceKind.Missile));
        Assert.Equal(7, wallet.Money);
        Assert.Equal(deviceModules + 5, (int)DeviceHandler.Instance.GetDeviceInfo(DeviceKind.Missile).moduleNumber);
    }

    [Fact]
    public void AChestRollsItsEntriesSplitsModulesOverDistinctKindsAndPaysThem()
    {
        var shop = Launch(5, 1);
        var aircrafts = AircraftHandler.Instance;
        var before = aircrafts.GetAircraftIndexThatUsingInGame().ToDictionary(i => i, i => (int)aircrafts.GetAircraftInfo((AircraftKind)i).moduleNumber);
        int completed = -1;
        shop.OnBuyComboCompleted += i => completed = i;

        // Combo 2 of ranks 0 to 3: 10 to 20 gems, and 12 to 24 aircraft modules over 3 aircraft, always.
        var rewards = shop.BuyCombo(2);

        int gem = rewards.Single(r => r.kind == GameUnit.Gem).amount;
        Assert.InRange(gem, 10, 20);
        Assert.Equal(gem, GameUnitWrapper.Instance.Gem);
        var modules = rewards.Where(r => r.kind == GameUnit.ModuleAircraft).ToList();
        int total = modules.Sum(m => m.amount);
        Assert.InRange(total, 12, 24);
        // Modules are split over the kinds with total / 3 to each kind but the last, which takes
        // the rest: 20 modules give 6, 6 and 8.
        Assert.Equal(new[] { total / 3, total / 3, total - 2 * (total / 3) }, modules.Select(m => m.amount));
        Assert.Equal(3, modules.Select(m => m.kindOfModule).Distinct().Count());
        // Every modules reward is added to its aircraft's moduleNumber as counted before the
        // chest.
        Assert.All(modules, m => Assert.Equal(before[m.kindOfModule] + m.amount, (int)aircrafts.GetAircraftInfo((AircraftKind)m.kindOfModule).moduleNumber));
        Assert.Equal(2, completed);
        Assert.EndsWith("Change many in open chest 2", LastServerLog());

        // Every row made to drop: combo 1's boost row split over both boosters, combo 2's craft row
        // and a craft wingman and device row each to the one craft kind of its type.
        var combos = shop.GetListComboInShop();
        // A ratio of 1 makes every row of every combo drop.
        combos.ForEach(c => c.lstItem.ForEach(i => i.ratio = 1f));
        var boostRow = combos[1].lstItem.Single(i => i.kind == GameUnit.Boost);
        (boostRow.min, boostRow.max, boostRow.numberOfKind) = (5, 5, 2);
        var boosts = shop.BuyCombo(1).Where(r => r.kind == GameUnit.Boost).ToList();
        // 5 split over 2 kinds gives 5 / 2 = 2 to the first and 3 to the last; boosters start from
        // none, so each count equals its reward.
        Assert.Equal(new[] { 2, 3 }, boosts.Select(b => b.amount));
        Assert.Equal(new[] { 0, 1 }, boosts.Select(b => b.kindOfModule).OrderBy(k => k));
        Assert.All(boosts, b => Assert.Equal(b.amount, BoostHandler.Instance.GetBoost((BoosterKind)b.kindOfModule).numberOfBoost));
        foreach (var kind in new[] { GameUnit.CraftWingman, GameUnit.CraftDevice })
            combos[2].lstItem.Add(new ItemComboInShop.ItemInCombo { kind = kind, ratio = 1f, min = 2, max = 2, numberOfKind = 1 });
        int su34 = aircrafts.GetAircraftInfo(AircraftKind.Su34Fullback).craftNumber;
        // Keeps kinds from CraftAircraft on in the GameUnit order; here that is the aircraft craft
        // row and the two rows added above.
        var crafts = shop.BuyCombo(2).Where(r => r.kind >= GameUnit.CraftAircraft).ToList();
        // Each craft row lands on one fixed kind, checked in row order; the added rows give 2 each
        // to kinds that start with none.
        Assert.Equal(new[] { (int)AircraftKind.Su34Fullback, (int)WingmanKind.XFY1Pogo, (int)DeviceKind.Doppelganger }, crafts.Select(c => c.kindOfModule));
        Assert.InRange(crafts[0].amount, 1, 3);
        Assert.Equal(new[] { su34 + crafts[0].amount, 2, 2 }, new int[] { aircrafts.GetAircraftInfo(AircraftKind.Su34Fullback).craftNumber,
            WingmanHandler.Instance.GetWingmanInfo(WingmanKind.XFY1Pogo).craftNumber, DeviceHandler.Instance.GetDeviceInfo(DeviceKind.Doppelganger).craftNumber });
    }

    [Fact]
    public void TheAdsComboCounterStartsAtZeroIsLoadedAndResets()
    {
        var shop = Launch(5, 1);
        int completed = -1;
        shop.OnBuyComboCompleted += i => completed = i;
        shop.BuyCombo(3);
        shop.BuyCombo(3);
        Assert.Equal(3, completed);
        // Two ads combos leave the counter at 2, saved at once and loaded again by the next
        // launch.
        Assert.Equal(2, SaveLoadHandler.Load<int>("ShopAdsCurrentItemIndex"));

        shop = Launch(5, 1);
        Assert.Equal(2, shop.GetCurrentShopAdsIndex());
        int resets = 0;
        shop.OnResetShopAds += () => resets++;
        shop.ResetShopAds();
        // ResetShopAds zeroes the counter, saves the 0 and raises OnResetShopAds once.
        Assert.Equal((0, 1), (shop.GetCurrentShopAdsIndex(), resets));
        Assert.Equal(0, SaveLoadHandler.Load<int>("ShopAdsCurrentItemIndex"));
    }

    [Fact]
    public void GoldIsBoughtWithGemsOnlyWhenTheGemsAreThere()
    {
        var shop = Launch(5, 1);
        var wallet = GameUnitWrapper.Instance;
        Assert.False(shop.BuyGold(0));
        Assert.Equal(0, wallet.Money);

        wallet.AddGem(15);
        Assert.True(shop.BuyGold(0));
        // Gold pack 0 costs 10 gems and gives 1000 gold: 15 gems leave 5.
        Assert.Equal((5, 1000), (wallet.Gem, wallet.Money));
        Assert.Equal("Gem -10, Gold +1000 buy gold", LastServerLog());
    }

    [Fact]
    public void StorePurchasesAreCreditedOnlyWhenTheStoreIsPaid()
    {
        var shop = Launch(5, 1);
        var wallet = GameUnitWrapper.Instance;
        var calls = new List<string>();
        var at = new List<Vector3>();
        shop.BuyGem(0, Vector3.one, p => at.Add(p));
        shop.BuyOffer(OfferKind.StarterPack, calls.Add);
        shop.BuyXmasEventOffer(XmasIAPKind.Bell_1, calls.Add);
        // Until the store answers paid, none of these credit anything or call their callbacks.
        Assert.Equal((0, 0, 0, 0, 0), (wallet.Gem, wallet.Money, XmasEventManager.Instance.NumberOfBell, calls.Count, at.Count));
        Assert.NotEqual(EquipmentState.Bought, AircraftHandler.Instance.GetAircraftInfo(AircraftKind.P51Mustang).state);

        // The store answers paid from here on.
        EasyMobile.InAppPurchasing.Answer = productId => true;
        int saleOffs = 0;
        shop.OnBuyShopGemSaleOff += () => saleOffs++;
        shop.BuyGem(0, Vector3.one, p => at.Add(p));
        Assert.Equal((100, 0), (wallet.Gem, saleOffs));
        Assert.Equal(new[] { Vector3.one }, at);
        shop.BuyGemSale(shop.ShopGemInDexSaleOff, Vector3.zero, p => at.Add(p));
        // The sale pack at ShopGemInDexSaleOff gives 500 gems and raises OnBuyShopGemSaleOff once;
        // afterwards both the mechanism and the shop point at index 2.
        Assert.Equal((600, 1), (wallet.Gem, saleOffs));
        Assert.Equal((2, 2), (ShopGemSaleOffMechanim.GetCurrentGemSaleOff().currentIndexOfGem, shop.ShopGemInDexSaleOff));

        shop.BuyOffer(OfferKind.StarterPack, calls.Add);
        Assert.Equal(new[] { "package_offer_starterpack" }, calls);
        // The starter pack's callback gets its product ID, and the pack adds 600 gems, 10000 gold
        // and three pieces of equipment, marking only the starter offer bought.
        Assert.Equal((700, 10000), (wallet.Gem, wallet.Money));
        Assert.Equal(EquipmentState.Bought, AircraftHandler.Instance.GetAircraftInfo(AircraftKind.P51Mustang).state);
        Assert.Equal(EquipmentState.Bought, WingmanHandler.Instance.GetWingmanInfo(WingmanKind.XF85Goblin).state);
        Assert.Equal(EquipmentState.Bought, DeviceHandler.Instance.GetDeviceInfo(DeviceKind.BouncingShot).state);
        Assert.Equal((true, false), (shop.GetOfferInfo(OfferKind.StarterPack).isBought, shop.GetOfferInfo(OfferKind.PremiumStatus).isBought));

        shop.BuyOffer(OfferKind.PremiumStatus, calls.Add);
        // Premium status saves the launch day under PremiumStatusSubscription.
        Assert.Equal(new DateTime(2019, 5, 1), SaveLoadHandler.Load<DateTime>("PremiumStatusSubscription"));
        shop.BuyXmasEventOffer(XmasIAPKind.Bell_1, calls.Add);
        Assert.Equal(100, XmasEventManager.Instance.NumberOfBell);
        shop.BuyCombatEventOffer(CombatEventIAPKind.Energy_2, calls.Add);
        Assert.Equal(3000, CombatEventManager.Instance.NumberOfEventEnergy);
        shop.BuyCombatEventOffer(CombatEventIAPKind.Wingman, calls.Add);
        Assert.Equal(EquipmentState.Bought, WingmanHandler.Instance.GetWingmanInfo(WingmanKind.A10Warthog).state);
        // One callback for each paid offer since the store started answering: starter pack,
        // premium, bell, energy and wingman.
        Assert.Equal(5, calls.Count);
    }

    [Fact]
    public void TheRankOfferSellsTheHighestUnboughtRankEveryFewDays()
    {
        var shop = Launch(5, 1);
        for (int i = 0; i < 4; i++) UserInfoHandler.Instance.UserInfo.AddRank();
        // After four AddRank calls, UserGetNewRank puts the highest rank not yet bought, 5, on
        // sale.
        shop.UserGetNewRank();
        Assert.True(shop.IsSellingRankOffer());
        Assert.Equal(5, shop.ShopRankOffer.currentRankSellInShop);
        shop.BuyOffer();
        Assert.False(shop.IsSellingRankOffer());

        // Up to three days later nothing new is sold; after more than three the next rank down is.
        MoveTo(5, 4);
        // Day 4 is three days after the launch on day 1, so nothing new is sold yet; day 5 is four
        // days on and sells rank 4, bought at once, and four days after that, on day 9, rank 3 is
        // on sale.
        Assert.False(shop.IsSellingRankOffer());
        MoveTo(5, 5);
        Assert.Equal(4, shop.ShopRankOffer.currentRankSellInShop);
        shop.BuyOffer();
        MoveTo(5, 9);
        Assert.Equal(3, shop.ShopRankOffer.currentRankSellInShop);

        shop = Launch(5, 9);
        // A new launch loads the offer on sale and the ranks bought, in the order they were
        // bought; two days on, the unbought rank 3 is no longer sold.
        Assert.Equal(3, shop.ShopRankOffer.currentRankSellInShop);
        Assert.Equal(new[] { 5, 4 }, shop.ShopRankOffer.listRankBought);
        MoveTo(5, 11);
        Assert.False(shop.IsSellingRankOffer());
    }

    [Fact]
    public void TheFiveStarPackIsShownOnItsDaysUntilBoughtAndPickedAmongUnboughtEquipment()
    {
        var shop = Launch(5, 1);
        // The first launch's day shows no pack and saves nothing for it.
        Assert.False(shop.IsShowFiveStarPack());
        Assert.False(SaveLoadHandler.Exist("FiveStarOffer"));

        // Thursday, with the aircraft of the first three packs owned: only the fourth can be picked.
        shop = Launch(5, 2);
        for (int i = 0; i < 3; i++) AircraftHandler.Instance.Buy(EquipmentOfferMechanim.GetAircraftKind(i));
        Assert.True(shop.IsShowFiveStarPack());
        Assert.Equal(OfferKind.FiveStarOffer_4, shop.FiveStarOffer.kind);
        shop.BoughtFiveStarOffer();
        Assert.False(shop.IsShowFiveStarPack());

        // Once bought, the pack stays hidden on the same day and the next, and comes back at
        // Launch(5, 4) with currentDate set to that day.
        shop = Launch(5, 2);
        Assert.False(shop.IsShowFiveStarPack());
        shop = Launch(5, 3);
        Assert.False(shop.IsShowFiveStarPack());
        shop = Launch(5, 4);
        Assert.True(shop.IsShowFiveStarPack());
        Assert.Equal(new DateTime(2019, 5, 4), shop.FiveStarOffer.currentDate);

        // With every pack holding owned equipment there is nothing to pick.
        DeviceHandler.Instance.Buy(EquipmentOfferMechanim.GetListDeviceKind(OfferKind.FiveStarOffer_4));
        shop = Launch(5, 7);
        Assert.False(shop.IsShowFiveStarPack());
        // With nothing to pick, no offer is built at all, rather than only being hidden.
        Assert.Null(shop.FiveStarOffer);
    }

    [Fact]
    public void OfferProductIdsComeFromTheSheet()
    {
        StartGame();
        Assert.Equal("package_offer_starterpack", ShopOfferWrapper.GetProductID(OfferKind.StarterPack));
        Assert.Equal("package_offer_fivestaroffer_3", ShopOfferWrapper.GetProductID(OfferKind.FiveStarOffer_3));
    }
}
