/*
 * Keeps the combat event device rows in a static dictionary keyed by id; Set replaces it whole,
 * and Get and GetDictionary read it.
 */
using System.Collections.Generic;

/// <summary>Stats of a device in the combat event.</summary>
[System.Serializable]
public class CombatEventDeviceInfoSheet
{
    public int id;
    public float duration;
    public int damage;

    private static Dictionary<int, CombatEventDeviceInfoSheet> dict;

    public static CombatEventDeviceInfoSheet Get(int key)
    {
        return dict[key];
    }

    public static Dictionary<int, CombatEventDeviceInfoSheet> GetDictionary()
    {
        return dict;
    }

    internal static void Set(CombatEventDeviceInfoSheet[] rows)
    {
        var newDict = new Dictionary<int, CombatEventDeviceInfoSheet>();
        if (rows != null)
        {
            foreach (var row in rows)
            {
                // Two rows with the same id make Add throw before the swap below, so the table
                // keeps its old rows.
                newDict.Add(row.id, row);
            }
        }
        dict = newDict;
    }
}
