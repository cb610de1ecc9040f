using System.Collections.Generic;

/// <summary>Products of one gem package in the shop.</summary>
[System.Serializable]
public class ShopGemSheet
{
    public int id;
    public string packageName;
    public string packageNameSaleOff;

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
