/// <summary>
/// A weekly league medal. The value is the league rank minus one, so rank 1 is Gold.
/// </summary>
public enum LeaderboardMedal
{
    Gold = 0,
    Silver = 1,
    Bronze = 2
}
