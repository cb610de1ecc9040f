/// <summary>
/// How a leaderboard entry moved since the last ranking.
/// </summary>
public enum RankMovementState
{
    Up = 0,
    Down = 1,
    Unchanged = 2
}
