/*
 * Keeps the fake leaderboard users as a static table keyed by id, filled by Set and read by Get
 * and GetDictionary.
 */
using System.Collections.Generic;

/// <summary>One fake leaderboard user.</summary>
[System.Serializable]
public class LeaderboardFakeUserDataSheet
{
    public int id;
    public string name;
    public string sex;
    public string country;

    private static Dictionary<int, LeaderboardFakeUserDataSheet> dict;

    public static LeaderboardFakeUserDataSheet Get(int key)
    {
        // Throws KeyNotFoundException for an id not in the table, rather than returning null.
        return dict[key];
    }

    public static Dictionary<int, LeaderboardFakeUserDataSheet> GetDictionary()
    {
        return dict;
    }

    internal static void Set(LeaderboardFakeUserDataSheet[] rows)
    {
        var newDict = new Dictionary<int, LeaderboardFakeUserDataSheet>();
        // Null rows leave an empty table, not a null one.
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
