using System;
using System.Collections.Generic;

/// <summary>
/// One combo (container) of the shop for the player's rank band: the items it can give, each
/// rolled on its own when the combo is bought (ShopHandler.BuyCombo).
/// </summary>
[Serializable]
public class ItemComboInShop
{
    public List<ItemInCombo> lstItem = new List<ItemInCombo>();

    /// <summary>
    /// One ShopCombosSheet row: the chance to drop (ratio, 0 to 1), the amount from min to max, and
    /// how many different aircraft, wingmen, devices or boosts the amount is split over.
    /// </summary>
    [Serializable]
    public class ItemInCombo
    {
        public GameUnit kind;
        public float ratio;
        public int min;
        public int max;
        public int numberOfKind;
    }
}
