using MoreMountains.Tools;

/// <summary>
/// Holds the game's settings that are tuned outside the data sheets. ExtData starts from its
/// defaults; the scene may set other values on this component.
/// </summary>
public class ConfigManager : Singleton<ConfigManager>
{
    public ExtData ExtData = new ExtData();
}
