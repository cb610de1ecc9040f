/// <summary>
/// Campaign level rewards, by level number (from 1) and difficulty.
/// </summary>
public class LevelRewardWrapper
{
    /// <summary>
    /// Money is 400 + 100 per level, times the stars the difficulty gives: level 1 on Easy pays
    /// 500, level 1 on Hard 1500, level 10 on Medium 2800.
    /// </summary>
    public static CampainLevelReward GetCampainLevelReward(int level, DifficultKind difficult)
    {
        var reward = new CampainLevelReward();
        reward.money = (400 + 100 * level) * ((int)difficult + 1);
        return reward;
    }
}
