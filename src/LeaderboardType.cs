/// <summary>
/// The leagues as the game server numbers them. The numbers are sent in league messages and come
/// back as LeagueReward.type, so the order stays.
/// </summary>
public enum LeaderboardType
{
    Bombarding = 0,
    Protect = 1,
    Event = 2
}
