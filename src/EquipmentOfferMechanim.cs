using System.Collections.Generic;

/// <summary>
/// The equipment packs sold as offers: the starter pack and the five-star packs. Each pack gives
/// one aircraft, one wingman and one device, with gems, gold and containers that the player opens
/// after the purchase. The five-star packs are also counted from 0 (FiveStarOffer_1 is 0), as
/// ShopHandler picks them.
/// </summary>
public static class EquipmentOfferMechanim
{
    private class EquipmentOffer
    {
        public AircraftKind aircraft;
        public WingmanKind wingman;
        public DeviceKind device;
        public int gem;
        public int gold;
        public Dictionary<ChestKind, int> chests;

        public EquipmentOffer(AircraftKind aircraft, WingmanKind wingman, DeviceKind device, int gem, int gold, ChestKind chest, int numberOfChest)
        {
            this.aircraft = aircraft;
            this.wingman = wingman;
            this.device = device;
            this.gem = gem;
            this.gold = gold;
            chests = new Dictionary<ChestKind, int> { { chest, numberOfChest } };
        }
    }

    private static readonly Dictionary<OfferKind, EquipmentOffer> offers = new Dictionary<OfferKind, EquipmentOffer>
    {
        { OfferKind.StarterPack, new EquipmentOffer(AircraftKind.P51Mustang, WingmanKind.XF85Goblin, DeviceKind.BouncingShot, 100, 10000, ChestKind.Bronze, 2) },
        { OfferKind.FiveStarOffer_1, new EquipmentOffer(AircraftKind.F86Sabre, WingmanKind.XF5UFlapjack, DeviceKind.Flamethrower, 500, 50000, ChestKind.Gold, 3) },
        { OfferKind.FiveStarOffer_2, new EquipmentOffer(AircraftKind.AH64Apache, WingmanKind.XFV1Salmon, DeviceKind.DeadSaw, 300, 30000, ChestKind.Gold, 2) },
        { OfferKind.FiveStarOffer_3, new EquipmentOffer(AircraftKind.ArsenalDelanne10, WingmanKind.Wingman14, DeviceKind.CoilOverload, 300, 30000, ChestKind.Gold, 2) },
        { OfferKind.FiveStarOffer_4, new EquipmentOffer(AircraftKind.DeHavillandMosquito, WingmanKind.Wingman16, DeviceKind.EmergencyRestoration, 300, 30000, ChestKind.Gold, 2) }
    };

    public static int GetNumberOfOfferFiveStar()
    {
        return 4;
    }

    /// <summary>
    /// The offer of the index-th five-star pack: 0 gives FiveStarOffer_1.
    /// </summary>
    public static OfferKind GetOfferID(int index)
    {
        return OfferKind.FiveStarOffer_1 + index;
    }

    public static AircraftKind GetAircraftKind(int index)
    {
        return GetAircraftKind(GetOfferID(index));
    }

    public static AircraftKind GetAircraftKind(OfferKind kind)
    {
        return offers[kind].aircraft;
    }

    public static WingmanKind GetListWingmanKind(int index)
    {
        return GetListWingmanKind(GetOfferID(index));
    }

    public static WingmanKind GetListWingmanKind(OfferKind kind)
    {
        return offers[kind].wingman;
    }

    public static DeviceKind GetListDeviceKind(int index)
    {
        return GetListDeviceKind(GetOfferID(index));
    }

    public static DeviceKind GetListDeviceKind(OfferKind kind)
    {
        return offers[kind].device;
    }

    public static int GetGem(OfferKind kind)
    {
        return offers[kind].gem;
    }

    public static int GetGold(OfferKind kind)
    {
        return offers[kind].gold;
    }

    /// <summary>
    /// The containers of the pack with their number. They are not paid with the purchase: the
    /// player opens them in the shop right after it.
    /// </summary>
    public static Dictionary<ChestKind, int> GetListChestReward(OfferKind kind)
    {
        return offers[kind].chests;
    }
}
