/// <summary>
/// Packages sold during the combat event. The name is the CombatEventShopIAPSheet key.
/// </summary>
public enum CombatEventIAPKind
{
    Energy_1,
    Energy_2,
    Energy_3,
    Aircraft,
    Wingman,
    Device
}
