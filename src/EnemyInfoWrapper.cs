using System.Collections.Generic;

/// <summary>
/// An enemy's power from the enemy sheet: its HP, crash damage and bullet damage by the enemy's
/// id, the chapter (from 1), the index its editor picked and the difficulty.
/// </summary>
public class EnemyInfoWrapper
{
    public static long GetEnemyHP(string id, int chapter, int index, DifficultKind difficult)
    {
        return GetRow(id, chapter, index).hp[(int)difficult];
    }

    public static int GetEnemyDamageCrash(string id, int chapter, int index, DifficultKind difficult)
    {
        return GetRow(id, chapter, index).damageCrash[(int)difficult];
    }

    public static int GetEnemyDamage(string id, int chapter, int index, DifficultKind difficult)
    {
        return GetRow(id, chapter, index).damage[(int)difficult];
    }

    /// <summary>
    /// The row of the enemy in the chapter at the index; a missing row throws, as a missing key of
    /// any sheet does.
    /// </summary>
    private static EnemyInfoSheet GetRow(string id, int chapter, int index)
    {
        foreach (EnemyInfoSheet row in EnemyInfoSheet.GetDictionary().Values)
        {
            if (row.idEnemy == id && row.chapter == chapter && row.index == index)
            {
                return row;
            }
        }
        throw new KeyNotFoundException("No enemy sheet row for " + id + ", chapter " + chapter + ", index " + index);
    }
}
