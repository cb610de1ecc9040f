using System.Collections.Generic;

/// <summary>
/// The player's social profile as the Graph query "/me?fields=id,name,picture,friends" returns it:
/// the name, the address of the profile picture and the friends who play the game.
/// </summary>
public class FBUser
{
    public string name;
    public Picture picture;
    public Friends friends;

    public class Picture
    {
        public PictureData data;
    }

    public class PictureData
    {
        public string url;
    }

    public class Friends
    {
        public List<FBUser> data;
    }
}
