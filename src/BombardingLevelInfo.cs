using System.Collections.Generic;

/// <summary>
/// What a Bombarding level pays: reward[i] is earned once numberOfBase[i] enemy bases are destroyed.
/// </summary>
public class BombardingLevelInfo
{
    public List<ItemRewardData> reward;
    public int[] numberOfBase;
}
