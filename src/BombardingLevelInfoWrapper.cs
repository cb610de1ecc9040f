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

    /// <summary>
    /// The rewards of a Bombarding level: gold at 5 bases destroyed, gems at 10, refined ammo boosts
    /// at 15; each amount grows with the difficulty (Easy 1000 gold, 10 gems, 1 boost; Hard three
    /// times that).
    /// </summary>
    public static BombardingLevelInfo GetBombardingLevelInfo(DifficultKind difficult)
    {
        int factor = (int)difficult + 1;
        return new BombardingLevelInfo
        {
            reward = new System.Collections.Generic.List<ItemRewardData>
            {
                new ItemRewardData(GameUnit.Money, 1000 * factor),
                new ItemRewardData(GameUnit.Gem, 10 * factor),
                new ItemRewardData(GameUnit.Boost, factor, (int)BoosterKind.RefinedAmmo)
            },
            numberOfBase = new[] { 5, 10, 15 }
        };
    }
}
