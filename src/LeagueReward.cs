using System;

/// <summary>
/// A weekly league reward from the server: rank 1 to 3 in the player's league, the league as a
/// LeaderboardType number, and the gems it pays.
/// </summary>
[Serializable]
public class LeagueReward
{
    public int rank;
    public int type;
    public int gem;

    public LeagueReward() { }
}
