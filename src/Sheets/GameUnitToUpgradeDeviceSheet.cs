/*
 * Keeps the cost of each device level in a static dictionary keyed by the level; Set replaces it
 * whole, and Get and GetDictionary read it.
 */
using System.Collections.Generic;

/// <summary>Cost of reaching a device level; the id is the level.</summary>
[System.Serializable]
public class GameUnitToUpgradeDeviceSheet
{
    public int id;
    public string gameUnit;
    public int value;

    private static Dictionary<int, GameUnitToUpgradeDeviceSheet> dict;

    public static GameUnitToUpgradeDeviceSheet Get(int key)
    {
        return dict[key];
    }

    public static Dictionary<int, GameUnitToUpgradeDeviceSheet> GetDictionary()
    {
        return dict;
    }

    internal static void Set(GameUnitToUpgradeDeviceSheet[] rows)
    {
        var newDict = new Dictionary<int, GameUnitToUpgradeDeviceSheet>();
        // With null rows the sheet ends up empty, and every Get then throws KeyNotFoundException.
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
