using System;

/// <summary>
/// Reads the device upgrade sheets.
/// </summary>
public class DeviceUpgradeInfoWrapper
{
    /// <summary>
    /// Cost of reaching this level. The row id is the level, so a level past the sheet's last row
    /// throws KeyNotFoundException.
    /// </summary>
    public static GameUnitToUpgradeInfo GetGameUnitToUpgrade(int level)
    {
        var row = GameUnitToUpgradeDeviceSheet.Get(level);
        var info = new GameUnitToUpgradeInfo();
        info.kind = (GameUnit)Enum.Parse(typeof(GameUnit), row.gameUnit);
        info.value = row.value;
        return info;
    }
}
