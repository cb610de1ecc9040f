/*
 * Keeps each wingman's starting values in a static table keyed by id; Set rebuilds it from the
 * saved rows, and Get and GetDictionary return the row objects themselves, so edits to them reach
 * every reader.
 */
using System.Collections.Generic;

/// <summary>Start values of one wingman; the id is its WingmanKind value.</summary>
[System.Serializable]
public class WingmanInfoInitSheet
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

    private static Dictionary<int, WingmanInfoInitSheet> dict;

    public static WingmanInfoInitSheet Get(int key)
    {
        return dict[key];
    }

    public static Dictionary<int, WingmanInfoInitSheet> GetDictionary()
    {
        return dict;
    }

    internal static void Set(WingmanInfoInitSheet[] rows)
    {
        var newDict = new Dictionary<int, WingmanInfoInitSheet>();
        if (rows != null)
        {
            foreach (var row in rows)
            {
                // Duplicate ids throw from Add, and the table keeps its previous contents.
                newDict.Add(row.id, row);
            }
        }
        dict = newDict;
    }
}
