using System;
using System.Collections.Generic;

/// <summary>
/// One row of a league list from the server. rankChange is the places gained since the last
/// ranking (negative when fallen). code is the player's account code. FakeLeaderboardHandler reads
/// four slots from every row.
/// </summary>
[Serializable]
public class LeaderData
{
    public string name;
    public int idAvatar;
    public int rank;
    public int score;
    public int pilotRank;
    public int code;
    public int rankChange;
    public List<SlotInfoServer> slots;
    public UserAchievementServer achievement;

    public LeaderData()
    {
        slots = new List<SlotInfoServer>();
        achievement = new UserAchievementServer();
    }
}
