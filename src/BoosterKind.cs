/// <summary>
/// Boosts taken into a battle. BoostHandler keeps one BoostInfo per member, indexed by its int value,
/// so the members run from 0 without gaps.
/// </summary>
public enum BoosterKind
{
    RefinedAmmo = 0,
    RefinedGun = 1
}
