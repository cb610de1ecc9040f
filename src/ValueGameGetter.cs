/*
 * Builds the ConditionKind-to-value map that Mission.canUnlock consumes, reading current game
 * state only for the kinds that the mission's conditions name. The values match Condition's
 * comparers: ints for rank, currencies and counts, and lists of kinds for ownership checks.
 * Ownership means an info state of EquipmentState.Bought, found by walking enum indices upward
 * from zero. A mission with two conditions of the same kind makes Dictionary.Add throw
 * ArgumentException.
 */
using UnityEngine;
using System.Collections.Generic;
using MoreMountains.Tools;

public class ValueGameGetter
{
    public static Dictionary<ConditionKind, object> GetValueMap(Mission mission)
    {
        Dictionary<ConditionKind, object> valueMap = new Dictionary<ConditionKind, object>();
        // Counting enum names and casting each index back to the enum assumes that the enum's
        // values run from 0 to count-1.
        int numAircraft = System.Enum.GetNames(typeof(AircraftKind)).Length;
        int numWingman = System.Enum.GetNames(typeof(AircraftKind)).Length;

        foreach( var condition in mission.conditionList)
        {
            switch (condition.name)
            {
                case ConditionKind.UserRank:
                    UserInfo user = UserInfoDataWrapper.GetUserInfo();
                    valueMap.Add(condition.name, user.pilotRank);
                    break;
                // Lists the bought aircraft kinds in enum order. Condition.canUnlockAircraft then
                // checks that its required kinds are a subset of this list.
                case ConditionKind.AircraftKindOwn:
                    List<AircraftKind> ownAircraftList = new List<AircraftKind>();
                    for (int i = 0; i < numAircraft; i++)
                    {
                        AircraftKind kind = (AircraftKind)i;
                        AircraftInfoNew info = Singleton<AircraftHandler>.Instance.GetAircraftInfo(kind);
                        if(info.state == EquipmentState.Bought)
                        {
                            ownAircraftList.Add(kind);
                        }
                    }
                    // Keyed on AircraftKindOwn directly; the other cases key on condition.name,
                    // which holds the same value here.
                    valueMap.Add(ConditionKind.AircraftKindOwn, ownAircraftList);
                    break;
                // Counts bought aircraft. Under the INT/GREATERTHAN rule set by Condition, a
                // valueInt of 2 is met only with 3 or more.
                case ConditionKind.AircraftNumberOwn:
                    int countAircraft = 0;
                    for (int i = 0; i < numAircraft; i++)
                    {
                        AircraftKind kind = (AircraftKind)i;
                        AircraftInfoNew info = Singleton<AircraftHandler>.Instance.GetAircraftInfo(kind);
                        if (info.state == EquipmentState.Bought)
                        {
                            countAircraft++;
                        }
                    }
                    valueMap.Add(condition.name, countAircraft);
                    break;
                case ConditionKind.DeviceKindOwn:

                    break;
                case ConditionKind.DeviceNumberOwn:

                    break;
                case ConditionKind.GameUnit_Energy:
                    // Currency values are boxed as object, and Condition.canUnlockInt parses their
                    // text.
                    valueMap.Add(condition.name, Singleton<GameUnitWrapper>.Instance.Energy);
                    break;
                case ConditionKind.GameUnit_Gem:
                    valueMap.Add(condition.name, Singleton<GameUnitWrapper>.Instance.Gem);
                    break;
                case ConditionKind.GameUnit_Money:
                    valueMap.Add(condition.name, Singleton<GameUnitWrapper>.Instance.Money);
                    break;
                case ConditionKind.NumberChapterPass:

                    break;
                case ConditionKind.NumberLevelPass:

                    break;
                case ConditionKind.WingmanKindOwn:
                    // The count is taken from WingmanKind before each wingman scan.
                    numWingman = System.Enum.GetNames(typeof(WingmanKind)).Length;
                    List<WingmanKind> ownWingmanList = new List<WingmanKind>();
                    for (int i = 0; i < numWingman; i++)
                    {
                        WingmanKind kind = (WingmanKind)i;
                        WingmanInfoNew info = Singleton<WingmanHandler>.Instance.GetWingmanInfo(kind);
                        if (info.state == EquipmentState.Bought)
                        {
                            ownWingmanList.Add(kind);
                        }
                    }
                    valueMap.Add(condition.name, ownWingmanList);
                    break;
                // Same scan as WingmanKindOwn, but it keeps only the number of bought wingmen.
                case ConditionKind.WingmanNumberOwn:
                    numWingman = System.Enum.GetNames(typeof(WingmanKind)).Length;
                    int countWingman = 0;
                    for (int i = 0; i < numWingman; i++)
                    {
                        WingmanKind kind = (WingmanKind)i;
                        WingmanInfoNew info = Singleton<WingmanHandler>.Instance.GetWingmanInfo(kind);
                        if (info.state == EquipmentState.Bought)
                        {
                            countWingman++;
                        }
                    }
                    valueMap.Add(condition.name, countWingman);
                    break;
            }
        }

        return valueMap;
    }
}
