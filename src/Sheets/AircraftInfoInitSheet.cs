/*
 * Holds the aircraft start rows in a static dictionary keyed by id (the AircraftKind value); Set
 * fills it from the loaded rows, and Get and GetDictionary read it.
 */
using System.Collections.Generic;

/// <summary>Start values of one aircraft; the id is its AircraftKind value.</summary>
[System.Serializable]
public class AircraftInfoInitSheet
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

    /// <summary>
    /// Null until the first Set, so before then Get throws NullReferenceException and GetDictionary
    /// returns null.
    /// </summary>
    private static Dictionary<int, AircraftInfoInitSheet> dict;

    public static AircraftInfoInitSheet Get(int key)
    {
        return dict[key];
    }

    public static Dictionary<int, AircraftInfoInitSheet> GetDictionary()
    {
        return dict;
    }

    internal static void Set(AircraftInfoInitSheet[] rows)
    {
        var newDict = new Dictionary<int, AircraftInfoInitSheet>();
        if (rows != null)
        {
            foreach (var row in rows)
            {
                // A duplicate id makes Add throw here, and because dict is assigned only after the
                // loop, the old rows stay in place.
                newDict.Add(row.id, row);
            }
        }
        dict = newDict;
    }
}
