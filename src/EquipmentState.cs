/// <summary>
/// Ownership of an aircraft, wingman or device. The sheets give it as stateByInteger, so the values
/// are fixed; ToString is what the server receives.
/// </summary>
public enum EquipmentState
{
    Locked = 0,
    Unlocked = 1,
    Bought = 2
}
