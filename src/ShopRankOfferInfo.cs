using System;
using System.Collections.Generic;

/// <summary>
/// The rank supply pack, saved under GameDataInfo.KEY_SHOP_RANK_OFFER: the pilot rank whose pack is
/// on sale (-1 or 0 when none is), the day it went on sale, and the ranks whose pack was bought.
/// </summary>
[Serializable]
public class ShopRankOfferInfo
{
    public int currentRankSellInShop;
    public DateTime lastSellDate;
    public List<int> listRankBought = new List<int>();
}
