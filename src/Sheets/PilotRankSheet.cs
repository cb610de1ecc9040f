/*
 * Holds each pilot rank's bonuses in a static table keyed by id, which Set replaces as a whole and
 * Get and GetDictionary read.
 */
using System.Collections.Generic;

/// <summary>Bonuses of one pilot rank; the id is the rank, from 1.</summary>
[System.Serializable]
public class PilotRankSheet
{
    public int id;
    public float bonusDamageRatio;
    public int numberOfSlotCanUnlock;

    private static Dictionary<int, PilotRankSheet> dict;

    public static PilotRankSheet Get(int key)
    {
        return dict[key];
    }

    public static Dictionary<int, PilotRankSheet> GetDictionary()
    {
        // Hands out the live table itself, so a change made through it is seen by every later Get.
        return dict;
    }

    internal static void Set(PilotRankSheet[] rows)
    {
        var newDict = new Dictionary<int, PilotRankSheet>();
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
