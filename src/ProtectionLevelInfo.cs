using System.Collections.Generic;

/// <summary>
/// What a Protection level pays: reward[i] is earned when the escorted aircraft ends the level with
/// at least rationHpRemain[i] percent of its health.
/// </summary>
public class ProtectionLevelInfo
{
    public List<ItemRewardData> reward;
    public int[] rationHpRemain;
}
