/*
 * Keeps the combat event boss part rows in a static dictionary keyed by part index; Set replaces
 * the whole table at once, and Get and GetDictionary read it.
 */
using System.Collections.Generic;

/// <summary>Stats and drops of one combat event boss part; the id is the part index.</summary>
[System.Serializable]
public class CombatEventBossInfoSheet
{
    public int id;
    /// <summary>
    /// Health and damage are long, so a part's values may go past the int range.
    /// </summary>
    public long hp;
    public long damage;
    public int minGold;
    public int maxGold;
    public int minGem;
    public int maxGem;
    public float ratioDropGem;
    public float ratioDropGold;

    private static Dictionary<int, CombatEventBossInfoSheet> dict;

    public static CombatEventBossInfoSheet Get(int key)
    {
        return dict[key];
    }

    public static Dictionary<int, CombatEventBossInfoSheet> GetDictionary()
    {
        // Returns the live dictionary, not a copy, so a change made to it changes what Get returns
        // until the next Set.
        return dict;
    }

    internal static void Set(CombatEventBossInfoSheet[] rows)
    {
        var newDict = new Dictionary<int, CombatEventBossInfoSheet>();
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
