using System.Collections.Generic;

/// <summary>
/// Stats of one device by upgrade level; the id is its DeviceKind value, and each stat holds
/// one value per level, from 0.
/// </summary>
[System.Serializable]
public class DeviceUpgradeInfoSheet
{
    public int id;
    public string name;
    public float[] coolDown;
    public float[] duration;
    public int[] damage;
    public float[] ratioByTime;

    private static Dictionary<int, DeviceUpgradeInfoSheet> dict;

    public static DeviceUpgradeInfoSheet Get(int key)
    {
        return dict[key];
    }

    public static Dictionary<int, DeviceUpgradeInfoSheet> GetDictionary()
    {
        return dict;
    }

    internal static void Set(DeviceUpgradeInfoSheet[] rows)
    {
        var newDict = new Dictionary<int, DeviceUpgradeInfoSheet>();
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
