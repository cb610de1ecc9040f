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

    /// <summary>
    /// The rewards of a Protection level: gold when the escorted aircraft keeps 30% of its health,
    /// gems at 60%, a golden aircraft module at 90%; each amount grows with the difficulty (Easy 1000
    /// gold, 10 gems, 1 module; Hard three times that).
    /// </summary>
    public static ProtectionLevelInfo GetProtectionLevelInfo(DifficultKind difficult)
    {
        int factor = (int)difficult + 1;
        return new ProtectionLevelInfo
        {
            reward = new System.Collections.Generic.List<ItemRewardData>
            {
                new ItemRewardData(GameUnit.Money, 1000 * factor),
                new ItemRewardData(GameUnit.Gem, 10 * factor),
                new ItemRewardData(GameUnit.ModuleGoldenAircraft, factor)
            },
            rationHpRemain = new[] { 30, 60, 90 }
        };
    }

    /// <summary>
    /// Health of the escorted aircraft at the start of a Protection level: 100 on Easy, 200 on
    /// Medium, 300 on Hard.
    /// </summary>
    public static int GetStartHp(DifficultKind difficult)
    {
        return 100 * ((int)difficult + 1);
    }
}
