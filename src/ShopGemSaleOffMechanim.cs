using System;

/// <summary>
/// The gem package on sale in the shop, saved under GameDataInfo.KEY_CURRENT_GEM_SALE_OFF. The
/// sale starts on the second package (index 1, "package_gem_2_sale_off") and each sale bought moves
/// it to the next bigger package, up to the last one (index 5, "package_gem_6_sale_off").
/// </summary>
public static class ShopGemSaleOffMechanim
{
    public const int FIRST_INDEX_OF_GEM_SALE_OFF = 1;
    public const int LAST_INDEX_OF_GEM_SALE_OFF = 5;

    [Serializable]
    public class GemSaleOff
    {
        /// <summary>
        /// The ShopGemSheet row whose sale-off package is sold.
        /// </summary>
        public int currentIndexOfGem = FIRST_INDEX_OF_GEM_SALE_OFF;
    }

    public static GemSaleOff GetCurrentGemSaleOff()
    {
        if (!SaveLoadHandler.Exist(GameDataInfo.KEY_CURRENT_GEM_SALE_OFF))
        {
            return new GemSaleOff();
        }
        return SaveLoadHandler.Load<GemSaleOff>(GameDataInfo.KEY_CURRENT_GEM_SALE_OFF);
    }

    /// <summary>
    /// The sale on offer was bought: the next package goes on sale.
    /// </summary>
    public static void BoughtGemSaleOff()
    {
        GemSaleOff gemSaleOff = GetCurrentGemSaleOff();
        if (gemSaleOff.currentIndexOfGem < LAST_INDEX_OF_GEM_SALE_OFF)
        {
            gemSaleOff.currentIndexOfGem++;
        }
        SaveLoadHandler.Save(GameDataInfo.KEY_CURRENT_GEM_SALE_OFF, gemSaleOff);
    }
}
