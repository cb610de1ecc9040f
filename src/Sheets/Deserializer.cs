/// <summary>Fills every sheet from a SerializableSet; each call replaces what the sheets held.</summary>
public static class Deserializer
{
    /// <summary>
    /// Each sheet's Set swaps in its own new dictionary, so the sheets are replaced one by one in
    /// this order. If one Set throws, as on a duplicate id, the sheets above it already hold the
    /// new rows and those below it keep the old ones.
    /// </summary>
    public static void Deserialize(SerializableSet set)
    {
        // A null set throws here, before any sheet changes; a null array inside the set leaves
        // only that sheet empty.
        AircraftInfoInitSheet.Set(set.AircraftInfoInitSheet);
        WingmanInfoInitSheet.Set(set.WingmanInfoInitSheet);
        DeviceInfoInitSheet.Set(set.DeviceInfoInitSheet);
        GameUnitToUpgradeAircraftSheet.Set(set.GameUnitToUpgradeAircraftSheet);
        GameUnitToUpgradeWingmanSheet.Set(set.GameUnitToUpgradeWingmanSheet);
        GameUnitToUpgradeDeviceSheet.Set(set.GameUnitToUpgradeDeviceSheet);
        PilotRankSheet.Set(set.PilotRankSheet);
        ChapterInitSheet.Set(set.ChapterInitSheet);
        ShopOfferInitInfoSheet.Set(set.ShopOfferInitInfoSheet);
        ShopGemSheet.Set(set.ShopGemSheet);
        ShopGoldSheet.Set(set.ShopGoldSheet);
        ShopCombosSheet.Set(set.ShopCombosSheet);
        GemAdsDataSheet.Set(set.GemAdsDataSheet);
        LeaderboardFakeDataSheet.Set(set.LeaderboardFakeDataSheet);
        LeaderboardFakeUserDataSheet.Set(set.LeaderboardFakeUserDataSheet);
        CombatEventRewardSheet.Set(set.CombatEventRewardSheet);
        CombatEventBossInfoSheet.Set(set.CombatEventBossInfoSheet);
        CombatEventShopIAPSheet.Set(set.CombatEventShopIAPSheet);
        CombatEventDeviceInfoSheet.Set(set.CombatEventDeviceInfoSheet);
        XmasEventInfoSheet.Set(set.XmasEventInfoSheet);
        XmasEventRewardSheet.Set(set.XmasEventRewardSheet);
        ShopXmasEventSheet.Set(set.ShopXmasEventSheet);
        EnemyInfoSheet.Set(set.EnemyInfoSheet);
        DeviceUpgradeInfoSheet.Set(set.DeviceUpgradeInfoSheet);
        AircraftUpgradeInfoSheet.Set(set.AircraftUpgradeInfoSheet);
        // This sheet runs last, so a failure in any earlier Set leaves it with its previous rows.
        WingmanUpgradeInfoSheet.Set(set.WingmanUpgradeInfoSheet);
    }
}
