/// <summary>
/// Everything the player can be paid or charged in. The sheets name the members by text (Enum.Parse)
/// and the event rewards carry them as ints, so the values are fixed.
/// </summary>
public enum GameUnit
{
    Money = 0,
    Gem = 1,
    HonorPoint = 2,
    Energy = 3,
    ModuleAircraft = 4,
    ModuleWingman = 5,
    ModuleDevice = 6,
    Boost = 7,
    ModuleGoldenAircraft = 8,
    ModuleGoldenWingman = 9,
    ModuleGoldenDevice = 10,
    CraftAircraft = 11,
    CraftWingman = 12,
    CraftDevice = 13,
    Chest = 14,
    Gold = 15,
    Dollar = 16,
    Coin = 17
}
