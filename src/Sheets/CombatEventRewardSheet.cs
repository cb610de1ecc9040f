/*
 * Keeps one reward row per combat event boss part in a static dictionary keyed by part index; Set
 * replaces the table, and Get reads one row.
 */
using System.Collections.Generic;

/// <summary>Reward of one combat event boss part; the id is the part index.</summary>
[System.Serializable]
public class CombatEventRewardSheet
{
    public int id;
    /// <summary>
    /// reward and kindOfModule stay as the sheet's text, and nothing here turns them into kinds.
    /// </summary>
    public string reward;
    public string kindOfModule;
    public int number;
    public int numberOfKind;

    private static Dictionary<int, CombatEventRewardSheet> dict;

    public static CombatEventRewardSheet Get(int key)
    {
        return dict[key];
    }

    public static Dictionary<int, CombatEventRewardSheet> GetDictionary()
    {
        return dict;
    }

    internal static void Set(CombatEventRewardSheet[] rows)
    {
        var newDict = new Dictionary<int, CombatEventRewardSheet>();
        if (rows != null)
        {
            foreach (var row in rows)
            {
                // A duplicate part index throws here, and dict keeps the rows it held before.
                newDict.Add(row.id, row);
            }
        }
        dict = newDict;
    }
}
