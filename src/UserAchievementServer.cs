using System;

/// <summary>
/// A player's medal counts in the three leagues, as carried by a LeaderData row.
/// </summary>
[Serializable]
public class UserAchievementServer
{
    public AchievementInfoServer bombardingAchieve;
    public AchievementInfoServer protectAchieve;
    public AchievementInfoServer eventAchieve;

    public UserAchievementServer()
    {
        bombardingAchieve = new AchievementInfoServer();
        protectAchieve = new AchievementInfoServer();
        eventAchieve = new AchievementInfoServer();
    }
}
