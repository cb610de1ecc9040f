using System.Collections.Generic;

/// <summary>
/// Stats of one enemy kind in one chapter (from 1), one row per index an enemy's editor may pick
/// (for its start HP, its crash damage or a gun's bullet damage); each stat holds one value per
/// difficulty, in DifficultKind order (Easy, Medium, Hard).
/// </summary>
[System.Serializable]
public class EnemyInfoSheet
{
    public int id;
    public string idEnemy;
    public int chapter;
    public int index;
    public long[] hp;
    public int[] damageCrash;
    public int[] damage;

    private static Dictionary<int, EnemyInfoSheet> dict;

    public static EnemyInfoSheet Get(int key)
    {
        return dict[key];
    }

    public static Dictionary<int, EnemyInfoSheet> GetDictionary()
    {
        return dict;
    }

    internal static void Set(EnemyInfoSheet[] rows)
    {
        var newDict = new Dictionary<int, EnemyInfoSheet>();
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
