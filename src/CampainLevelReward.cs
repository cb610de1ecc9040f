/// <summary>
/// What a campaign level pays when it is completed.
/// </summary>
public class CampainLevelReward
{
    public int money;
}
