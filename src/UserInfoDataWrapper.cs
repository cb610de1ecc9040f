using MoreMountains.Tools;

/// <summary>
/// Static access to the player's profile for code that has no handler at hand.
/// </summary>
public class UserInfoDataWrapper
{
    /// <summary>
    /// The same UserInfo that UserInfoHandler holds, so a change made through either is seen by
    /// both.
    /// </summary>
    public static UserInfo GetUserInfo()
    {
        return Singleton<UserInfoHandler>.Instance.UserInfo;
    }
}
