/// <summary>
/// One reward to pay out: the unit, the amount, and which aircraft, wingman, device, boost or chest
/// it is for (the int of that enum), or -1 when the unit needs none.
/// </summary>
public class ItemRewardData
{
    public GameUnit kind;
    public int amount;
    public int kindOfModule;

    public ItemRewardData(GameUnit kind, int amount, int kindOfModule = -1)
    {
        this.kind = kind;
        this.amount = amount;
        this.kindOfModule = kindOfModule;
    }
}
