/// <summary>
/// Progress of a campaign level or chapter.
/// </summary>
public enum LevelStateData
{
    Locking,
    Unlocked,
    Passed
}
