/*
 * Keeps each offer's sale product in a static table keyed by the string id, which Set replaces
 * whole and Get and GetDictionary read.
 */
using System.Collections.Generic;

/// <summary>Product of one offer; the id is its OfferKind name.</summary>
[System.Serializable]
public class ShopOfferInitInfoSheet
{
    public string id;
    public string productIDSale;

    private static Dictionary<string, ShopOfferInitInfoSheet> dict;

    public static ShopOfferInitInfoSheet Get(string key)
    {
        return dict[key];
    }

    public static Dictionary<string, ShopOfferInitInfoSheet> GetDictionary()
    {
        return dict;
    }

    internal static void Set(ShopOfferInitInfoSheet[] rows)
    {
        // The default string comparer is used, so lookups must match the id exactly, case
        // included.
        var newDict = new Dictionary<string, ShopOfferInitInfoSheet>();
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
