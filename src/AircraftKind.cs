/// <summary>
/// Every aircraft of the game. The int value is the row id of AircraftInfoInitSheet and the index
/// into the handlers' arrays, and the name is part of the save key ("Aircraft_{kind}", or the bare
/// name for old saves), so the members run 0..25 without gaps and keep their names and order.
/// </summary>
public enum AircraftKind
{
    BoeingP26Peashooter = 0,
    Aircraft1 = 1,
    GrummanF6FHellcat = 2,
    Aircraft3 = 3,
    XP55Ascender = 4,
    P51Mustang = 5,
    Aircraft6 = 6,
    Aircraft7 = 7,
    Aircraft8 = 8,
    Aircraft9 = 9,
    F86Sabre = 10,
    Aircraft11 = 11,
    AH64Apache = 12,
    Aircraft13 = 13,
    Aircraft14 = 14,
    Aircraft15 = 15,
    ArsenalDelanne10 = 16,
    Aircraft17 = 17,
    DeHavillandMosquito = 18,
    Beecraft = 19,
    Aircraft20 = 20,
    Aircraft21 = 21,
    Aircraft22 = 22,
    Su34Fullback = 23,
    Aircraft24 = 24,
    Aircraft25 = 25
}
