/// <summary>
/// Every device of the game. The int value is the row id of DeviceInfoInitSheet and the index into
/// DeviceHandler's arrays, and the name is part of the save key ("Device_{kind}", or the bare name
/// for old saves), so the members run 0..12 without gaps and keep their names and order.
/// </summary>
public enum DeviceKind
{
    B52 = 0,
    Device1 = 1,
    BouncingShot = 2,
    Device3 = 3,
    Device4 = 4,
    Missile = 5,
    Doppelganger = 6,
    Flamethrower = 7,
    DeadSaw = 8,
    CoilOverload = 9,
    EmergencyRestoration = 10,
    Noel = 11,
    Device12 = 12
}
