/*
 * Keeps the cost of each wingman level in a static dictionary keyed by the level; Set builds a new
 * dictionary from the rows and swaps it in.
 */
using System.Collections.Generic;

/// <summary>Cost of reaching a wingman level; the id is the level.</summary>
[System.Serializable]
public class GameUnitToUpgradeWingmanSheet
{
    public int id;
    public string gameUnit;
    public int value;

    private static Dictionary<int, GameUnitToUpgradeWingmanSheet> dict;

    public static GameUnitToUpgradeWingmanSheet Get(int key)
    {
        return dict[key];
    }

    public static Dictionary<int, GameUnitToUpgradeWingmanSheet> GetDictionary()
    {
        // Returns the live dictionary, so changes made through it last until the next Set.
        return dict;
    }

    internal static void Set(GameUnitToUpgradeWingmanSheet[] rows)
    {
        var newDict = new Dictionary<int, GameUnitToUpgradeWingmanSheet>();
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
