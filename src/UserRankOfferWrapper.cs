/// <summary>
/// The rank supply packs (ShopHandler.ShopRankOffer): for each pilot rank, the containers the pack
/// holds and their number (parallel arrays), and its price in gems. Ranks 1 to 3, 4 to 7 and 8 up
/// share a pack, the price grows by 50 gems a rank.
/// </summary>
public static class UserRankOfferWrapper
{
    private const int GEM_EACH_RANK = 50;

    public static ChestKind[] GetKindOfChest(int rank)
    {
        if (rank < 4)
        {
            return new[] { ChestKind.Bronze, ChestKind.Silver };
        }
        if (rank < 8)
        {
            return new[] { ChestKind.Bronze, ChestKind.Silver, ChestKind.Gold };
        }
        return new[] { ChestKind.Silver, ChestKind.Gold };
    }

    public static int[] GetNumberOfChest(int rank)
    {
        if (rank < 4)
        {
            return new[] { 3, 1 };
        }
        if (rank < 8)
        {
            return new[] { 3, 2, 1 };
        }
        return new[] { 3, 2 };
    }

    public static int GetGemSaleOff(int rank)
    {
        return GEM_EACH_RANK * rank;
    }
}
