using System.Collections.Generic;

/// <summary>Products of one gem package in the shop and the gems it gives; its sale-off product gives the same gems for less.</summary>
[System.Serializable]
public class ShopGemSheet
{
    public int id;
    public string packageName;
    public string packageNameSaleOff;
    public int gems;

    private static Dictionary<int, ShopGemSheet> dict;

    public static ShopGemSheet Get(int key)
    {
        return dict[key];
    }

    public static Dictionary<int, ShopGemSheet> GetDictionary()
    {
        return dict;
    }

    internal static void Set(ShopGemSheet[] rows)
    {
        var newDict = new Dictionary<int, ShopGemSheet>();
        if (rows != null)
        {
            foreach (var row in rows)
            {
                newDict.Add(row.id, row);
            }
        }
        dict = newDict;
    }
}
