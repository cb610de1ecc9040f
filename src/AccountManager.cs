using MoreMountains.Tools;

/// <summary>
/// The player's account on the game server. The account code is made once, saved, and sent with
/// every message so the server can tell players apart.
/// </summary>
public class AccountManager : PersistentSingleton<AccountManager>
{
    private const string KEY_ACCOUNT_CODE = "AccountCode";

    /// <summary>
    /// 0 means not read from storage yet. A made code is never 0.
    /// </summary>
    private int code = 0;

    /// <summary>
    /// The server's answers reach the game from the moment the account exists.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        OSNet.ServerReplyHandler.Listen();
    }

    public int Code
    {
        get
        {
            if (code == 0)
            {
                if (SaveLoadHandler.Exist(KEY_ACCOUNT_CODE))
                {
                    code = SaveLoadHandler.Load<int>(KEY_ACCOUNT_CODE);
                }
                else
                {
                    code = new System.Random().Next(1, int.MaxValue);
                    SaveLoadHandler.Save(KEY_ACCOUNT_CODE, code);
                }
            }
            return code;
        }
    }

    /// <summary>
    /// Sends the player's log of changes (GameStatistic.logForServer) to the game server.
    /// </summary>
    public void UpdateToServer(string log)
    {
        GameServer.UpdateUser(Code, log);
    }

    /// <summary>
    /// A player who signs in to Facebook from the game takes the profile's name.
    /// </summary>
    public void OnFbLogin(FBUser fbUser)
    {
        UserInfo userInfo = Singleton<UserInfoHandler>.Instance.UserInfo;
        userInfo.name = fbUser.name;
        userInfo.Save();
    }
}
