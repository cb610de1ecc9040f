/*
 * Keeps the combat event products in a static dictionary keyed by their id string; Set replaces it
 * whole, and Get reads one product.
 */
using System.Collections.Generic;

/// <summary>One combat event product; the id is its CombatEventIAPKind name.</summary>
[System.Serializable]
public class CombatEventShopIAPSheet
{
    public string id;
    public string productID;
    public int number;

    private static Dictionary<string, CombatEventShopIAPSheet> dict;

    public static CombatEventShopIAPSheet Get(string key)
    {
        // The match is exact and case-sensitive, which is the dictionary's default for strings; an
        // unknown name throws KeyNotFoundException.
        return dict[key];
    }

    public static Dictionary<string, CombatEventShopIAPSheet> GetDictionary()
    {
        return dict;
    }

    internal static void Set(CombatEventShopIAPSheet[] rows)
    {
        var newDict = new Dictionary<string, CombatEventShopIAPSheet>();
        if (rows != null)
        {
            foreach (var row in rows)
            {
                // A row whose id is null makes Add throw ArgumentNullException.
                newDict.Add(row.id, row);
            }
        }
        dict = newDict;
    }
}
