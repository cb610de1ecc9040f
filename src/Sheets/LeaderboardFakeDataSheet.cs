/*
 * Holds the fake leaderboard's pilot rank bands in a static table keyed by id; Set builds it from
 * the saved rows and Get and GetDictionary read it after.
 */
using System.Collections.Generic;

/// <summary>One pilot rank band of the fake leaderboard.</summary>
[System.Serializable]
public class LeaderboardFakeDataSheet
{
    public int id;
    public int rankPilotMin;
    public int rankPilotMax;

    private static Dictionary<int, LeaderboardFakeDataSheet> dict;

    public static LeaderboardFakeDataSheet Get(int key)
    {
        return dict[key];
    }

    public static Dictionary<int, LeaderboardFakeDataSheet> GetDictionary()
    {
        return dict;
    }

    internal static void Set(LeaderboardFakeDataSheet[] rows)
    {
        var newDict = new Dictionary<int, LeaderboardFakeDataSheet>();
        if (rows != null)
        {
            foreach (var row in rows)
            {
                // A repeated id makes Add throw before the swap below, so the earlier table stays
                // in place.
                newDict.Add(row.id, row);
            }
        }
        dict = newDict;
    }
}
