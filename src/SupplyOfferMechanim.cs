using System.Collections.Generic;

/// <summary>
/// The supply packs of the shop, sold one after the other: buying the pack on sale puts the next
/// one on sale, and the last one stays on sale. The index of the pack on sale is saved under
/// "SupplyOfferIndex".
/// </summary>
public static class SupplyOfferMechanim
{
    private const string KEY_SUPPLY_OFFER_INDEX = "SupplyOfferIndex";

    private static readonly SupplyOffer[] supplyOffers =
    {
        new SupplyOffer
        {
            listChest = new Dictionary<ChestKind, int> { { ChestKind.Bronze, 3 }, { ChestKind.Silver, 1 } },
            listAdvanceTech = new Dictionary<BoosterKind, int> { { BoosterKind.RefinedAmmo, 2 }, { BoosterKind.RefinedGun, 2 } },
            gems = 100,
            gold = 10000,
            currentIndexOfGem = (int)OfferKind.SupplyPack_1
        },
        new SupplyOffer
        {
            listChest = new Dictionary<ChestKind, int> { { ChestKind.Bronze, 3 }, { ChestKind.Silver, 2 }, { ChestKind.Gold, 1 } },
            listAdvanceTech = new Dictionary<BoosterKind, int> { { BoosterKind.RefinedAmmo, 3 }, { BoosterKind.RefinedGun, 3 } },
            gems = 300,
            gold = 30000,
            currentIndexOfGem = (int)OfferKind.SupplyPack_2
        },
        new SupplyOffer
        {
            listChest = new Dictionary<ChestKind, int> { { ChestKind.Silver, 3 }, { ChestKind.Gold, 2 } },
            listAdvanceTech = new Dictionary<BoosterKind, int> { { BoosterKind.RefinedAmmo, 5 }, { BoosterKind.RefinedGun, 5 } },
            gems = 500,
            gold = 50000,
            currentIndexOfGem = (int)OfferKind.SupplyPack_3
        }
    };

    private static int GetIndexOnSale()
    {
        return SaveLoadHandler.Exist(KEY_SUPPLY_OFFER_INDEX) ? SaveLoadHandler.Load<int>(KEY_SUPPLY_OFFER_INDEX) : 0;
    }

    /// <summary>
    /// The pack on sale.
    /// </summary>
    public static SupplyOffer GetSupplyOffer()
    {
        return supplyOffers[GetIndexOnSale()];
    }

    /// <summary>
    /// The pack on sale was bought (the store credited it): the next one goes on sale.
    /// </summary>
    public static void BoughtSupplyPack()
    {
        var index = GetIndexOnSale();
        if (index < supplyOffers.Length - 1)
        {
            SaveLoadHandler.Save(KEY_SUPPLY_OFFER_INDEX, index + 1);
        }
    }

    /// <summary>
    /// The pack a supply offer sells; null for any other offer.
    /// </summary>
    public static SupplyOffer GetSupplyOffer(OfferKind kind)
    {
        foreach (var supplyOffer in supplyOffers)
        {
            if (supplyOffer.currentIndexOfGem == (int)kind)
            {
                return supplyOffer;
            }
        }
        return null;
    }
}
