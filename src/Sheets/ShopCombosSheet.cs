/*
 * Keeps the shop combo items in a static table keyed by id; Set fills it, and readers group the
 * rows by indexOfCombo and rank band themselves, so several rows per combo are expected.
 */
using System.Collections.Generic;

/// <summary>One item of a shop combo for a band of pilot ranks; kind is a GameUnit name.</summary>
[System.Serializable]
public class ShopCombosSheet
{
    public int id;
    public int indexOfCombo;
    public int rankPilotMin;
    public int rankPilotMax;
    public string kind;
    public float ratio;
    public int min;
    public int max;
    public int numberOfKind;

    private static Dictionary<int, ShopCombosSheet> dict;

    public static ShopCombosSheet Get(int key)
    {
        return dict[key];
    }

    public static Dictionary<int, ShopCombosSheet> GetDictionary()
    {
        return dict;
    }

    internal static void Set(ShopCombosSheet[] rows)
    {
        var newDict = new Dictionary<int, ShopCombosSheet>();
        if (rows != null)
        {
            foreach (var row in rows)
            {
                // Only id must be unique; rows sharing indexOfCombo coexist under their own ids.
                newDict.Add(row.id, row);
            }
        }
        dict = newDict;
    }
}
