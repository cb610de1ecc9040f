/*
 * Holds the shop's gold packages in a static table keyed by id, replaced whole by Set and read by
 * Get and GetDictionary.
 */
using System.Collections.Generic;

/// <summary>One gold package in the shop, bought with gems.</summary>
[System.Serializable]
public class ShopGoldSheet
{
    public int id;
    public int gems;
    public int gold;

    private static Dictionary<int, ShopGoldSheet> dict;

    public static ShopGoldSheet Get(int key)
    {
        return dict[key];
    }

    public static Dictionary<int, ShopGoldSheet> GetDictionary()
    {
        return dict;
    }

    internal static void Set(ShopGoldSheet[] rows)
    {
        var newDict = new Dictionary<int, ShopGoldSheet>();
        if (rows != null)
        {
            foreach (var row in rows)
            {
                // A null element of rows makes row.id throw here, leaving the old table in place.
                newDict.Add(row.id, row);
            }
        }
        dict = newDict;
    }
}
