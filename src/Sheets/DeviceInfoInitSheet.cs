/*
 * Holds the device start rows in a static dictionary keyed by id (the DeviceKind value); Set fills
 * it from the loaded rows, and Get and GetDictionary read it.
 */
using System.Collections.Generic;

/// <summary>Start values of one device; the id is its DeviceKind value.</summary>
[System.Serializable]
public class DeviceInfoInitSheet
{
    public int id;
    public string name;
    public string description;
    public int startRank;
    public int startSubrank;
    public string missionID;
    public int stateByInteger;
    public int moduleNumber;
    public int rankToUnlock;
    public bool canBuy;
    public int moneyToBuy;
    public int gemToBuy;
    public int craftsToCombine;
    public string buildState;

    private static Dictionary<int, DeviceInfoInitSheet> dict;

    public static DeviceInfoInitSheet Get(int key)
    {
        // Throws KeyNotFoundException for an id with no row, and NullReferenceException before the
        // first Set.
        return dict[key];
    }

    public static Dictionary<int, DeviceInfoInitSheet> GetDictionary()
    {
        return dict;
    }

    internal static void Set(DeviceInfoInitSheet[] rows)
    {
        var newDict = new Dictionary<int, DeviceInfoInitSheet>();
        if (rows != null)
        {
            foreach (var row in rows)
            {
                newDict.Add(row.id, row);
            }
        }
        // Assigned last, so a Set that throws partway through leaves the old table in place.
        dict = newDict;
    }
}
