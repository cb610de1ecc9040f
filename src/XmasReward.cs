/*
 * A plain data holder, built by GetXmasReward and read by ClaimReward and the offer lookups.
 */
using UnityEngine;

public class XmasReward {

    public string kindOfEnum;
    public int kindOfReward;
    public int number;
    public int numberOfKind;
    /// <summary>
    /// Stays -1 unless the reward is modules for owned equipment, whose kind it then holds.
    /// </summary>
    public int kindOfDeterminedModule;
    public XmasReward(string kindOfEnum, int rewardKind, int number, int numberOfKind = 1, int kindOfDeterminedModule = -1) {
        this.kindOfEnum = kindOfEnum;
        this.kindOfReward = rewardKind;
        this.number = number;
        this.numberOfKind = numberOfKind;
        this.kindOfDeterminedModule = kindOfDeterminedModule;
    }
}
