using System.Collections.Generic;

/// <summary>
/// Stats of one wingman by upgrade level; the id is its WingmanKind value, and each stat holds
/// one value per level, from 0.
/// </summary>
[System.Serializable]
public class WingmanUpgradeInfoSheet
{
    public int id;
    public string name;
    public float[] damagePerHit;

    private static Dictionary<int, WingmanUpgradeInfoSheet> dict;

    public static WingmanUpgradeInfoSheet Get(int key)
    {
        return dict[key];
    }

    public static Dictionary<int, WingmanUpgradeInfoSheet> GetDictionary()
    {
        return dict;
    }

    internal static void Set(WingmanUpgradeInfoSheet[] rows)
    {
        var newDict = new Dictionary<int, WingmanUpgradeInfoSheet>();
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
