/// <summary>
/// What a mission unlock rule (Condition) looks at. ValueGameGetter fills the player's value for
/// each kind, and Condition.OnConditionKindChanged picks the value type that kind compares.
/// </summary>
public enum ConditionKind
{
    UserRank,
    GameUnit_Money,
    GameUnit_Gem,
    GameUnit_Energy,
    AircraftKindOwn,
    AircraftNumberOwn,
    WingmanKindOwn,
    WingmanNumberOwn,
    DeviceKindOwn,
    DeviceNumberOwn,
    NumberLevelPass,
    NumberChapterPass
}
