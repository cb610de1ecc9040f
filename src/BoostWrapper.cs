/// <summary>
/// Builds the BoostInfo of each BoosterKind: the saved one, or a new one with none owned.
/// </summary>
public class BoostWrapper
{
    /// <summary>
    /// {0} takes the BoosterKind member name, as in "Boost_RefinedAmmo".
    /// </summary>
    public const string KEY_PRE_BOOST = "Boost_{0}";

    /// <summary>
    /// Strength in percent of each boost, indexed by BoosterKind: 20 makes RefinedAmmo add 20% damage
    /// and RefinedGun 20% to the delay between shots.
    /// </summary>
    private static readonly int[] boostValues = { 20, 20 };

    public static BoostInfo GetBoostInfo(int id)
    {
        var key = string.Format(KEY_PRE_BOOST, (BoosterKind)id);
        if (SaveLoadHandler.Exist(key))
        {
            return SaveLoadHandler.Load<BoostInfo>(key);
        }
        var boostInfo = new BoostInfo((BoosterKind)id, boostValues[id]);
        boostInfo.Save();
        return boostInfo;
    }
}
