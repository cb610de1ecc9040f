/// <summary>
/// Every wingman of the game. The int value is the row id of WingmanInfoInitSheet and the index
/// into WingmanHandler's arrays, and the name is part of the save key ("Wingman_{kind}", or the
/// bare name for old saves), so the members run 0..19 without gaps and keep their names and order.
/// </summary>
public enum WingmanKind
{
    P47Thunderbolt = 0,
    A10Warthog = 1,
    Wingman2 = 2,
    Wingman3 = 3,
    XF85Goblin = 4,
    Wingman5 = 5,
    Wingman6 = 6,
    Wingman7 = 7,
    XF5UFlapjack = 8,
    Wingman9 = 9,
    Wingman10 = 10,
    Wingman11 = 11,
    XFV1Salmon = 12,
    Wingman13 = 13,
    Wingman14 = 14,
    XFY1Pogo = 15,
    Wingman16 = 16,
    Wingman17 = 17,
    Wingman18 = 18,
    Wingman19 = 19
}
