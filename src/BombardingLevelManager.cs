using MoreMountains.Tools;

/// <summary>
/// Manager of the Bombarding mode: the difficulty of the Bombarding level being played.
/// </summary>
public class BombardingLevelManager : Singleton<BombardingLevelManager>
{
    private DifficultKind currentDifficult;

    public DifficultKind GetCurrentDifficult()
    {
        return currentDifficult;
    }
}
