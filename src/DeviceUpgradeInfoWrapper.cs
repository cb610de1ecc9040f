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

    /// <summary>
    /// The device's stats at this level. A level past the sheet's last value throws
    /// IndexOutOfRangeException.
    /// </summary>
    public static DeviceUpgradeInfo GetUpgradeInfo(DeviceKind kind, int level)
    {
        var row = DeviceUpgradeInfoSheet.Get((int)kind);
        var info = new DeviceUpgradeInfo();
        info.coolDown = row.coolDown[level];
        info.duration = row.duration[level];
        info.damage = row.damage[level];
        info.ratioByTime = row.ratioByTime[level];
        return info;
    }
}
