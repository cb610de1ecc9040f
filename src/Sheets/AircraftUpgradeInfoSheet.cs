using System.Collections.Generic;

/// <summary>
/// Stats of one aircraft by upgrade level; the id is its AircraftKind value, and each stat holds
/// one value per level, from 0. A gun rank's damage is 0 at the levels where that gun is not
/// open yet.
/// </summary>
[System.Serializable]
public class AircraftUpgradeInfoSheet
{
    public int id;
    public string name;
    public int[] damageRank1;
    public int[] damageRank2;
    public int[] damageRank3;
    public int[] skillDamage;
    public int[] crashDamage;

    private static Dictionary<int, AircraftUpgradeInfoSheet> dict;

    public static AircraftUpgradeInfoSheet Get(int key)
    {
        return dict[key];
    }

    public static Dictionary<int, AircraftUpgradeInfoSheet> GetDictionary()
    {
        return dict;
    }

    internal static void Set(AircraftUpgradeInfoSheet[] rows)
    {
        var newDict = new Dictionary<int, AircraftUpgradeInfoSheet>();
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
