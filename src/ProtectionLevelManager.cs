using MoreMountains.Tools;

/// <summary>
/// Manager of the Protection mode: the difficulty of the Protection level being played.
/// </summary>
public class ProtectionLevelManager : Singleton<ProtectionLevelManager>
{
    private DifficultKind currentDifficult;

    public DifficultKind GetCurrentDifficult()
    {
        return currentDifficult;
    }
}
