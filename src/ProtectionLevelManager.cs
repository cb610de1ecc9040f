using MoreMountains.Tools;

/// <summary>
/// Manager of the Protection mode: the difficulty of the Protection level being played.
/// </summary>
public class ProtectionLevelManager : Singleton<ProtectionLevelManager>
{
    private DifficultKind currentDifficult;

    /// <summary>
    /// Health the escorted aircraft ended the level with (ProtectHitDame saves it).
    /// </summary>
    private int remainHp;

    public DifficultKind GetCurrentDifficult()
    {
        return currentDifficult;
    }

    public ProtectionLevelInfo GetProtectionLevelInfo()
    {
        return ProtectionLevelInfoWrapper.GetProtectionLevelInfo(currentDifficult);
    }

    public int GetStartHp()
    {
        return ProtectionLevelInfoWrapper.GetStartHp(currentDifficult);
    }

    public int GetRemainHp()
    {
        return remainHp;
    }

    public void SetRemainHp(int hp)
    {
        remainHp = hp;
    }

    /// <summary>
    /// Index of the last reward reached by the health kept, in percent of the start health, or -1
    /// when none is (with thresholds 30, 60, 90, 75 of 100 HP gives 1).
    /// </summary>
    public int GetDatumPoint()
    {
        int[] rationHpRemain = GetProtectionLevelInfo().rationHpRemain;
        int percent = remainHp * GameDataInfo.PERCENT_ONE_HUNDRED / GetStartHp();
        int index = -1;
        for (int i = 0; i < rationHpRemain.Length; i++)
        {
            if (percent >= rationHpRemain[i])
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
        var reward = GetProtectionLevelInfo().reward;
        int index = GetDatumPoint();
        for (int i = 0; i <= index; i++)
        {
            RewardConverter.ClaimReward(reward[i].kind, reward[i].kindOfModule, reward[i].amount, "complete_protect", "reward");
        }
    }

    /// <summary>
    /// Adds the level's score (EndProtect.score, which kills add to) to the week's Protect league
    /// score, and returns it; the level's score is then spent, so it is added once.
    /// </summary>
    public int UpdateScore()
    {
        int score = EndProtect.score;
        EndProtect.score = 0;
        FakeLeaderboardHandler.Instance.UpdateProtectUserScore(score);
        return score;
    }
}
