/*
 * Holds the collect event milestones in a static table keyed by id, which Set swaps in whole and
 * Get and GetDictionary read.
 */
using System.Collections.Generic;

/// <summary>One milestone of the collect event; the id is the milestone index.</summary>
[System.Serializable]
public class XmasEventInfoSheet
{
    public int id;
    public string reward;
    public string kindOfModule;
    public int number;
    public int numberOfKind;
    public int point;

    private static Dictionary<int, XmasEventInfoSheet> dict;

    public static XmasEventInfoSheet Get(int key)
    {
        // An index with no row throws KeyNotFoundException; a null table before any Set throws
        // NullReferenceException.
        return dict[key];
    }

    public static Dictionary<int, XmasEventInfoSheet> GetDictionary()
    {
        return dict;
    }

    internal static void Set(XmasEventInfoSheet[] rows)
    {
        var newDict = new Dictionary<int, XmasEventInfoSheet>();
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
