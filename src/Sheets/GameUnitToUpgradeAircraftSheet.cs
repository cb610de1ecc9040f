/*
 * Keeps the cost of each aircraft level in a static dictionary keyed by the level; Set replaces it
 * whole, and Get reads one level's row.
 */
using System.Collections.Generic;

/// <summary>Cost of reaching an aircraft level; the id is the level.</summary>
[System.Serializable]
public class GameUnitToUpgradeAircraftSheet
{
    public int id;
    public string gameUnit;
    public int value;

    private static Dictionary<int, GameUnitToUpgradeAircraftSheet> dict;

    public static GameUnitToUpgradeAircraftSheet Get(int key)
    {
        // Asking for a level past the last one in the sheet throws KeyNotFoundException.
        return dict[key];
    }

    public static Dictionary<int, GameUnitToUpgradeAircraftSheet> GetDictionary()
    {
        return dict;
    }

    internal static void Set(GameUnitToUpgradeAircraftSheet[] rows)
    {
        var newDict = new Dictionary<int, GameUnitToUpgradeAircraftSheet>();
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
