using System;

/// <summary>
/// Reads the aircraft upgrade sheets.
/// </summary>
public class AircraftUpgradeInfoWrapper
{
    /// <summary>
    /// Cost of reaching this level: Item1 is the unit paid in, Item2 the amount. The row id is the
    /// level, so a level past the sheet's last row throws KeyNotFoundException.
    /// </summary>
    public static Tuple<GameUnit, int> GetGameUnitToUpgrade(int level)
    {
        var row = GameUnitToUpgradeAircraftSheet.Get(level);
        var gameUnit = (GameUnit)Enum.Parse(typeof(GameUnit), row.gameUnit);
        return new Tuple<GameUnit, int>(gameUnit, row.value);
    }

    /// <summary>
    /// The aircraft's stats at this level; hittingDamage holds one damage per gun rank that is
    /// open at this level, so 1 to 3 of them. A level past the sheet's last value throws
    /// IndexOutOfRangeException.
    /// </summary>
    public static AircraftUpgradeInfo GetAircraftUpgradeInfo(AircraftKind kind, int level)
    {
        var row = AircraftUpgradeInfoSheet.Get((int)kind);
        var info = new AircraftUpgradeInfo();
        if (row.damageRank3[level] > 0)
        {
            info.hittingDamage = new[] { row.damageRank1[level], row.damageRank2[level], row.damageRank3[level] };
        }
        else if (row.damageRank2[level] > 0)
        {
            info.hittingDamage = new[] { row.damageRank1[level], row.damageRank2[level] };
        }
        else
        {
            info.hittingDamage = new[] { row.damageRank1[level] };
        }
        info.skillDamage = row.skillDamage[level];
        info.crashDamage = row.crashDamage[level];
        return info;
    }
}
