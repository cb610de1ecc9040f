using System.Collections.Generic;

/// <summary>
/// One supply pack: its containers (opened by the player after the purchase), its advance techs
/// (boosts), gems and gold, and the offer whose store product sells it (an OfferKind value).
/// </summary>
public class SupplyOffer
{
    public Dictionary<ChestKind, int> listChest;
    public Dictionary<BoosterKind, int> listAdvanceTech;
    public int gems;
    public int gold;
    public int currentIndexOfGem;
}
