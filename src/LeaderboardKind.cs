/// <summary>
/// The game modes that have a leaderboard. PvP comes first: the fake rivals' medal list starts at
/// value 1 and so skips it. The name is part of the save key "UserLeaderboardReward_{kind}".
/// </summary>
public enum LeaderboardKind
{
    PvP = 0,
    Bombarding = 1,
    Protect = 2,
    Steal = 3,
    Event = 4
}
