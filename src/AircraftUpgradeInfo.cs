/// <summary>
/// An aircraft's stats at one upgrade level: the damage of each of its open gun ranks (rank 1
/// first), its skill's damage and the damage of a crash into it.
/// </summary>
public class AircraftUpgradeInfo
{
    public int[] hittingDamage;
    public int skillDamage;
    public int crashDamage;
}
