/*
 * Holds the collect event products in a static table keyed by string id, built by Set and read by
 * Get and GetDictionary; before any Set the table is null.
 */
using System.Collections.Generic;

/// <summary>One collect event product; the id is its XmasIAPKind name.</summary>
[System.Serializable]
public class ShopXmasEventSheet
{
    public string id;
    public string productID;
    public int number;

    private static Dictionary<string, ShopXmasEventSheet> dict;

    public static ShopXmasEventSheet Get(string key)
    {
        return dict[key];
    }

    public static Dictionary<string, ShopXmasEventSheet> GetDictionary()
    {
        return dict;
    }

    internal static void Set(ShopXmasEventSheet[] rows)
    {
        var newDict = new Dictionary<string, ShopXmasEventSheet>();
        if (rows != null)
        {
            foreach (var row in rows)
            {
                // A row with a null id makes Add throw ArgumentNullException.
                newDict.Add(row.id, row);
            }
        }
        dict = newDict;
    }
}
