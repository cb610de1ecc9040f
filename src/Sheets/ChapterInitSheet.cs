/*
 * Keeps the chapter rows in a static dictionary keyed by chapter number; Set fills it, and Get and
 * GetDictionary read it.
 */
using System.Collections.Generic;

/// <summary>One campaign chapter; the id is the chapter number, from 0.</summary>
[System.Serializable]
public class ChapterInitSheet
{
    public int id;
    public string name;
    public int numberOfLevelInChapter;

    private static Dictionary<int, ChapterInitSheet> dict;

    public static ChapterInitSheet Get(int key)
    {
        // Throws KeyNotFoundException for a chapter number that no row has, and
        // NullReferenceException before the first Set.
        return dict[key];
    }

    public static Dictionary<int, ChapterInitSheet> GetDictionary()
    {
        return dict;
    }

    internal static void Set(ChapterInitSheet[] rows)
    {
        var newDict = new Dictionary<int, ChapterInitSheet>();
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
