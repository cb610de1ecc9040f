/// <summary>
/// Cost of one upgrade step: the unit paid in and how much of it.
/// </summary>
public class GameUnitToUpgradeInfo
{
    public GameUnit kind;
    public int value;
}
