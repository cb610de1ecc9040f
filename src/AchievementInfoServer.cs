using System;

/// <summary>
/// One league's medal counts as the server keeps them. The temp counts are medals won but not yet
/// paid out.
/// </summary>
[Serializable]
public class AchievementInfoServer
{
    public int gold;
    public int silver;
    public int bronze;
    public int tempGold;
    public int tempSilver;
    public int tempBronze;

    public AchievementInfoServer() { }
}
