using MoreMountains.Tools;

/// <summary>
/// Manager of the Bombarding mode: the difficulty of the Bombarding level being played.
/// </summary>
public class BombardingLevelManager : Singleton<BombardingLevelManager>
{
    private DifficultKind currentDifficult;

    /// <summary>
    /// Enemy bases destroyed in the level being played (the level counts them).
    /// </summary>
    private int numberOfBaseDestroyed;

    public DifficultKind GetCurrentDifficult()
    {
        return currentDifficult;
    }

    public BombardingLevelInfo GetBombardingLevelInfo()
    {
        return BombardingLevelInfoWrapper.GetBombardingLevelInfo(currentDifficult);
    }

    public int GetNumberOfBaseDestroyed()
    {
        return numberOfBaseDestroyed;
    }

    /// <summary>
    /// Index of the last reward reached by the bases destroyed, or -1 when none is (with thresholds
    /// 5, 10, 15, seven bases give 0).
    /// </summary>
    public int GetDatumPoint()
    {
        int[] numberOfBase = GetBombardingLevelInfo().numberOfBase;
        int index = -1;
        for (int i = 0; i < numberOfBase.Length; i++)
        {
            if (numberOfBaseDestroyed >= numberOfBase[i])
            {
                index = i;
            }
        }
        return index;
    }

    /// <summary>
    /// Pays every reward reached, up to the datum point.
    /// </summary>
    public void ClaimReward()
    {
        var reward = GetBombardingLevelInfo().reward;
        int index = GetDatumPoint();
        for (int i = 0; i <= index; i++)
        {
            RewardConverter.ClaimReward(reward[i].kind, reward[i].kindOfModule, reward[i].amount, "complete_bombarding", "reward");
        }
    }

    /// <summary>
    /// Adds the level's score (EndBombarding.score, which kills add to) to the week's Bombarding
    /// league score, and returns it; the level's score is then spent, so it is added once.
    /// </summary>
    public int UpdateScore()
    {
        int score = EndBombarding.score;
        EndBombarding.score = 0;
        FakeLeaderboardHandler.Instance.UpdateBombardingUserScore(score);
        return score;
    }
}
