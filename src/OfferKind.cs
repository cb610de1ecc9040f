/// <summary>
/// Shop offers. The name is the ShopOfferInitInfoSheet key and the save key of the offer, in the
/// sheet's order.
/// </summary>
public enum OfferKind
{
    StarterPack,
    PremiumStatus,
    FiveStarOffer_1,
    FiveStarOffer_2,
    FiveStarOffer_3,
    FiveStarOffer_4,
    XmasBells,
    XmasEquipment,
    CombatEnergy,
    CombatEquipment,
    // The supply packs, sold one after the other (SupplyOfferMechanim).
    SupplyPack_1,
    SupplyPack_2,
    SupplyPack_3
}
