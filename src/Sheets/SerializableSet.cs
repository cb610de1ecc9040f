/// <summary>The rows of every sheet, as the table-import tool saved them.</summary>
public class SerializableSet : UnityEngine.ScriptableObject
{
    /// <summary>
    /// Each array holds the rows of the sheet class of the same name and is the array type that
    /// class's static Set takes; Unity serializes these public fields into the asset, since the row
    /// classes are marked Serializable.
    /// </summary>
    public AircraftInfoInitSheet[] AircraftInfoInitSheet;
    public WingmanInfoInitSheet[] WingmanInfoInitSheet;
    public DeviceInfoInitSheet[] DeviceInfoInitSheet;
    public GameUnitToUpgradeAircraftSheet[] GameUnitToUpgradeAircraftSheet;
    public GameUnitToUpgradeWingmanSheet[] GameUnitToUpgradeWingmanSheet;
    public GameUnitToUpgradeDeviceSheet[] GameUnitToUpgradeDeviceSheet;
    public PilotRankSheet[] PilotRankSheet;
    public ChapterInitSheet[] ChapterInitSheet;
    /// <summary>
    /// The rows of this sheet, ShopXmasEventSheet and XmasEventRewardSheet have string ids, so
    /// their tables are keyed by string, and a null id makes Set throw.
    /// </summary>
    public ShopOfferInitInfoSheet[] ShopOfferInitInfoSheet;
    public ShopGemSheet[] ShopGemSheet;
    public ShopGoldSheet[] ShopGoldSheet;
    public ShopCombosSheet[] ShopCombosSheet;
    public GemAdsDataSheet[] GemAdsDataSheet;
    public LeaderboardFakeDataSheet[] LeaderboardFakeDataSheet;
    public LeaderboardFakeUserDataSheet[] LeaderboardFakeUserDataSheet;
    public CombatEventRewardSheet[] CombatEventRewardSheet;
    public CombatEventBossInfoSheet[] CombatEventBossInfoSheet;
    public CombatEventShopIAPSheet[] CombatEventShopIAPSheet;
    public CombatEventDeviceInfoSheet[] CombatEventDeviceInfoSheet;
    public XmasEventInfoSheet[] XmasEventInfoSheet;
    public XmasEventRewardSheet[] XmasEventRewardSheet;
    public ShopXmasEventSheet[] ShopXmasEventSheet;
    public EnemyInfoSheet[] EnemyInfoSheet;
    public DeviceUpgradeInfoSheet[] DeviceUpgradeInfoSheet;
    public AircraftUpgradeInfoSheet[] AircraftUpgradeInfoSheet;
    public WingmanUpgradeInfoSheet[] WingmanUpgradeInfoSheet;
}
