/// <summary>
/// Rules of the Bombarding mode's levels, by difficulty.
/// </summary>
public class BombardingLevelInfoWrapper
{
    /// <summary>
    /// Gold the player can collect in a Bombarding level: 500 on Easy, 1000 on Medium, 1500 on Hard.
    /// </summary>
    public static int GetGoldTotalCollect(DifficultKind difficult)
    {
        return 500 * ((int)difficult + 1);
    }
}
