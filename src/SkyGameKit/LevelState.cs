namespace SkyGameKit
{
    /// <summary>
    /// State of the level being played. A level starts Playing and ends in Victory or Defeat.
    /// </summary>
    public enum LevelState
    {
        Playing,
        Victory,
        Defeat
    }
}
