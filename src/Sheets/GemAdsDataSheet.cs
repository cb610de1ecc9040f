/*
 * Keeps the gem ads wheel prizes in a static table keyed by id, which Set rebuilds whole and Get
 * and GetDictionary read afterwards; until Set has run the table is null.
 */
using System.Collections.Generic;

/// <summary>One prize of the gem ads wheel.</summary>
[System.Serializable]
public class GemAdsDataSheet
{
    public int id;
    public int numberOfSlot;
    public int gem;
    public int ratio;

    private static Dictionary<int, GemAdsDataSheet> dict;

    public static GemAdsDataSheet Get(int key)
    {
        return dict[key];
    }

    public static Dictionary<int, GemAdsDataSheet> GetDictionary()
    {
        return dict;
    }

    internal static void Set(GemAdsDataSheet[] rows)
    {
        var newDict = new Dictionary<int, GemAdsDataSheet>();
        if (rows != null)
        {
            foreach (var row in rows)
            {
                newDict.Add(row.id, row);
            }
        }
        // Swapped in only after every row is added, so readers see the old table or the complete
        // new one, never a half-built one.
        dict = newDict;
    }
}
