/// <summary>
/// Rules of the Protection mode's levels, by difficulty.
/// </summary>
public class ProtectionLevelInfoWrapper
{
    /// <summary>
    /// Gold the player can collect in a Protection level: 500 on Easy, 1000 on Medium, 1500 on Hard.
    /// </summary>
    public static int GetGoldTotalCollect(DifficultKind difficult)
    {
        return 500 * ((int)difficult + 1);
    }
}
