/*
 * Static lookups over the combat event data sheets. Reward rows become XmasReward values that
 * ClaimReward acts on. Boss rows give each gun stock's HP, damage, and gold and gem ranges, keyed
 * by the gun stock's list index.
 */
using UnityEngine;

public class CombatEventWrapper
{

    public static XmasReward GetReward(int id)
    {
        XmasReward reward = null;
        string kindOfEnum = string.Empty;
        int kindOfReward = -1;
        int kindOfDeterminedModule = -1;
        int number = CombatEventRewardSheet.Get(id).number;
        int numberOfKind = CombatEventRewardSheet.Get(id).numberOfKind;
        // The tests run in order and the first match wins, so a reward text containing both Module
        // and Aircraft, such as ModuleAircraft, takes this GameUnit branch. Text matching none of
        // the five words leaves the result null.
        if (CombatEventRewardSheet.Get(id).reward.Contains("Module"))
        {
            kindOfEnum = "GameUnit";
            // Enum.Parse throws ArgumentException when the sheet text names no member of the enum.
            kindOfReward = (int)(GameUnit)System.Enum.Parse(typeof(GameUnit), CombatEventRewardSheet.Get(id).reward);
            reward = new XmasReward(kindOfEnum, kindOfReward, number, numberOfKind, kindOfDeterminedModule);
        }
        else if (CombatEventRewardSheet.Get(id).reward.Contains("Chest"))
        {
            kindOfEnum = "Chest";
            kindOfReward = (int)(ChestKind)System.Enum.Parse(typeof(ChestKind), CombatEventRewardSheet.Get(id).kindOfModule);
            reward = new XmasReward(kindOfEnum, kindOfReward, number, numberOfKind, kindOfDeterminedModule);
        }
        else if (CombatEventRewardSheet.Get(id).reward.Contains("Device"))
        {
            DeviceKind deviceReward = (DeviceKind)System.Enum.Parse(typeof(DeviceKind), CombatEventRewardSheet.Get(id).kindOfModule);
            kindOfEnum = "DeviceKind";
            // An owned device whose reward id lies beyond the last claimed point turns into
            // modules. For example, with 4 last claimed and id 5 it gives the sheet number of
            // modules; once ClaimReward(5) records 5, the same call gives the device again with
            // number 1.
            if (DeviceHandler.Instance.GetDeviceInfo(deviceReward).state == EquipmentState.Bought && CombatEventManager.Instance.GetRewardDatumPointClaimed() < id)
            {
                kindOfReward = (int)GameUnit.ModuleDevice;
                kindOfDeterminedModule = (int)deviceReward;
            }
            else
            {
                kindOfReward = (int)deviceReward;
                // Equipment is granted as a single unit, whatever the sheet number says.
                number = 1;
            }
            reward = new XmasReward(kindOfEnum, kindOfReward, number, numberOfKind, kindOfDeterminedModule);
        }
        else if (CombatEventRewardSheet.Get(id).reward.Contains("Wingman"))
        {
            WingmanKind wingmanReward = (WingmanKind)System.Enum.Parse(typeof(WingmanKind), CombatEventRewardSheet.Get(id).kindOfModule);
            kindOfEnum = "WingmanKind";
            // The same owned-and-unclaimed rule as the device branch, applied to wingmen.
            if (WingmanHandler.Instance.GetWingmanInfo(wingmanReward).state == EquipmentState.Bought && CombatEventManager.Instance.GetRewardDatumPointClaimed() < id)
            {
                kindOfReward = (int)GameUnit.ModuleWingman;
                kindOfDeterminedModule = (int)wingmanReward;
            }
            else
            {
                kindOfReward = (int)wingmanReward;
                number = 1;
            }
            reward = new XmasReward(kindOfEnum, kindOfReward, number, numberOfKind, kindOfDeterminedModule);

        }
        else if (CombatEventRewardSheet.Get(id).reward.Contains("Aircraft"))
        {
            AircraftKind aircraftReward = (AircraftKind)System.Enum.Parse(typeof(AircraftKind), CombatEventRewardSheet.Get(id).kindOfModule);
            kindOfEnum = "AircraftKind";
            // The same rule again, applied to aircraft.
            if (AircraftHandler.Instance.GetAircraftInfo(aircraftReward).state == EquipmentState.Bought && CombatEventManager.Instance.GetRewardDatumPointClaimed() < id)
            {
                kindOfReward = (int)GameUnit.ModuleAircraft;
                kindOfDeterminedModule = (int)aircraftReward;
            }
            else
            {
                kindOfReward = (int)aircraftReward;
                number = 1;
            }
            reward = new XmasReward(kindOfEnum, kindOfReward, number, numberOfKind, kindOfDeterminedModule);

        }
        return reward;
    }

    /// <summary>
    /// Each boss lookup reads the row at the gun stock's list index.
    /// </summary>
    public static long GetDamageOfEnemy(int id)
    {
        return CombatEventBossInfoSheet.Get(id).damage;
    }

    public static long GetHpOfEnemy(int id)
    {
        return CombatEventBossInfoSheet.Get(id).hp;
    }

    public static int[] GetGoldMinMax(int id)
    {
        // Index 0 holds the minimum and index 1 the maximum, as in GetGemMinMax.
        int[] minAndMaxGold = new int[2];
        minAndMaxGold[0] = CombatEventBossInfoSheet.Get(id).minGold;
        minAndMaxGold[1] = CombatEventBossInfoSheet.Get(id).maxGold;
        return minAndMaxGold;
    }

    public static int[] GetGemMinMax(int id)
    {
        int[] minAndMaxGem = new int[2];
        minAndMaxGem[0] = CombatEventBossInfoSheet.Get(id).minGem;
        minAndMaxGem[1] = CombatEventBossInfoSheet.Get(id).maxGem;
        return minAndMaxGem;
    }

    public static int GetNumberOfEnergyWhenCompleteMission(string mission)
    {
        // Looked up by mission key, not by gun stock index.
        return XmasEventRewardSheet.Get(mission).numberOfBells;
    }

    #region iAP

    public static string GetIAPProductID(CombatEventIAPKind kind)
    {
        // IAP rows are keyed by the enum member's name.
        return CombatEventShopIAPSheet.Get(kind.ToString()).productID;
    }

    public static int GetNumberOfBellToBuy(CombatEventIAPKind kind)
    {
        return CombatEventShopIAPSheet.Get(kind.ToString()).number;
    }

    #endregion
}
