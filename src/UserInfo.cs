using System;

/// <summary>
/// The player's profile, saved under GameDataInfo.USER_INFO. Pilot ranks start at 1, the first row
/// of PilotRankSheet, and stop at GameDataInfo.GetUserMaxRank().
/// </summary>
public class UserInfo
{
    /// <summary>
    /// Raised with the new rank after each promotion. The equipment handlers subscribe to unlock
    /// what that rank opens.
    /// </summary>
    public static event Action<int> OnPilotPromoted = (r) => { };

    public string name = string.Empty;
    public int pilotRank = 1;
    //Honor point won in battles and rewards, not yet counted into the rank
    public int tempHonorPoint;

    /// <summary>
    /// Promotes the pilot one rank, saves and raises OnPilotPromoted. At the top rank nothing
    /// changes.
    /// </summary>
    public void AddRank()
    {
        if (pilotRank >= GameDataInfo.GetUserMaxRank())
        {
            return;
        }
        pilotRank++;
        Save();
        OnPilotPromoted(pilotRank);
    }

    public void Save()
    {
        SaveLoadHandler.Save(GameDataInfo.USER_INFO, this);
    }
}
