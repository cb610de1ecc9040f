/*
 * Keeps the bells per mission in a static table keyed by string id, rebuilt whole by Set and read
 * by Get and GetDictionary.
 */
using System.Collections.Generic;

/// <summary>Bells given for completing a mission; the id is the mission name.</summary>
[System.Serializable]
public class XmasEventRewardSheet
{
    public string id;
    public int numberOfBells;

    private static Dictionary<string, XmasEventRewardSheet> dict;

    public static XmasEventRewardSheet Get(string key)
    {
        // A mission name with no row throws KeyNotFoundException instead of yielding zero bells.
        return dict[key];
    }

    public static Dictionary<string, XmasEventRewardSheet> GetDictionary()
    {
        return dict;
    }

    internal static void Set(XmasEventRewardSheet[] rows)
    {
        var newDict = new Dictionary<string, XmasEventRewardSheet>();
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
