using System;

/// <summary>
/// Reads the wingman upgrade sheets.
/// </summary>
public class WingmanUpgradeInfoWrapper
{
    /// <summary>
    /// Cost of reaching this level: Item1 is the unit paid in, Item2 the amount. The row id is the
    /// level, so a level past the sheet's last row throws KeyNotFoundException.
    /// </summary>
    public static Tuple<GameUnit, int> GetGameUnitToUpgrade(int level)
    {
        var row = GameUnitToUpgradeWingmanSheet.Get(level);
        var gameUnit = (GameUnit)Enum.Parse(typeof(GameUnit), row.gameUnit);
        return new Tuple<GameUnit, int>(gameUnit, row.value);
    }

    /// <summary>
    /// The damage of one hit of the wingman's gun at this level. A level past the sheet's last
    /// value throws IndexOutOfRangeException.
    /// </summary>
    public static float GetDamagePerHitUpgradeInfo(WingmanKind kind, int level)
    {
        return WingmanUpgradeInfoSheet.Get((int)kind).damagePerHit[level];
    }
}
