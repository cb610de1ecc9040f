/// <summary>
/// What the player is trying out in a TryEquipment scene; None outside of one. The kind of the
/// item itself goes beside it as an int (GameStatistic.kindOfModuleToTry).
/// </summary>
public enum TryEquipment
{
    None,
    Aircraft,
    Wingman,
    Device
}
