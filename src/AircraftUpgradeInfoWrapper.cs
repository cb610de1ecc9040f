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
}
