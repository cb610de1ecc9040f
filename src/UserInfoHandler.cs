using MoreMountains.Tools;

/// <summary>
/// Owns the player's UserInfo. It is loaded from GameDataInfo.USER_INFO on first use; with no save
/// a new profile is made and saved at once.
/// </summary>
public class UserInfoHandler : Singleton<UserInfoHandler>
{
    private UserInfo userInfo;

    public UserInfo UserInfo
    {
        get
        {
            if (userInfo == null)
            {
                if (SaveLoadHandler.Exist(GameDataInfo.USER_INFO))
                {
                    userInfo = SaveLoadHandler.Load<UserInfo>(GameDataInfo.USER_INFO);
                }
                else
                {
                    userInfo = new UserInfo();
                    userInfo.Save();
                }
            }
            return userInfo;
        }
    }

    /// <summary>
    /// Checks the player's profile when the menu is ready: it is loaded, or made and saved when
    /// there is none.
    /// </summary>
    public void CheckUserData()
    {
        UserInfo.Save();
    }

    /// <summary>
    /// Adds honor point to the profile's temporary pool and saves.
    /// </summary>
    public void AddTempHonorPoint(int amount)
    {
        UserInfo.tempHonorPoint += amount;
        UserInfo.Save();
    }
}
