/*
 * Turns rows of the event sheets into values the manager uses: a reward descriptor for each id,
 * the bell threshold of every id, the bells earned per mission, and the shop product id and bell
 * count for each purchase kind. GetXmasReward also reads equipment ownership and the claimed index
 * from XmasEventManager, so the same id can describe a different reward before and after it is
 * claimed or the equipment is bought.
 */
using UnityEngine;
using UnityEngine.Events;
using MoreMountains.Tools;

public class XmasEventInfoWrapper {


    /// <summary>
    /// The sheet's reward text is tested by substring in a fixed order (Module, Chest, Device,
    /// Wingman, Aircraft), and the first match wins; if none matches, null is returned. Module
    /// rewards parse the reward text itself, while chest and equipment kinds are parsed from
    /// kindOfModule, and Enum.Parse throws when the text names no enum member.
    /// </summary>
    public static XmasReward GetXmasReward(int id)
    {
        XmasReward xmasReward = null;
        string enumKind = string.Empty;
        int rewardKind = -1;
        int determinedKind = -1;
        int number = XmasEventInfoSheet.Get(id).number;
        int numberOfKind = XmasEventInfoSheet.Get(id).numberOfKind;


        if (XmasEventInfoSheet.Get(id).reward.Contains("Module"))
        {
            enumKind = "GameUnit";
            rewardKind = (int)(GameUnit)System.Enum.Parse(typeof(GameUnit), XmasEventInfoSheet.Get(id).reward);
            xmasReward = new XmasReward(enumKind, rewardKind, number, numberOfKind);
        }
        else if (XmasEventInfoSheet.Get(id).reward.Contains("Chest"))
        {
            enumKind = "Chest";
            rewardKind = (int)(ChestKind)System.Enum.Parse(typeof(ChestKind), XmasEventInfoSheet.Get(id).kindOfModule);
            xmasReward = new XmasReward(enumKind, rewardKind, number, numberOfKind);
        }
        else if (XmasEventInfoSheet.Get(id).reward.Contains("Device")){
            DeviceKind deviceKind = (DeviceKind)System.Enum.Parse(typeof(DeviceKind), XmasEventInfoSheet.Get(id).kindOfModule);
            enumKind = "DeviceKind";
            // Owned equipment whose reward is not yet claimed turns into modules of that equipment
            // and keeps the sheet number; otherwise the equipment itself is given, one unit.
            // Example: with claimed index 2, id 3 and the device bought, the result is
            // ModuleDevice with determinedKind set; once the claimed index reaches 3, the same id
            // reports the device again.
            if(Singleton<DeviceHandler>.Instance.GetDeviceInfo(deviceKind).state == EquipmentState.Bought && Singleton<XmasEventManager>.Instance.GetRewardDatumPointClaimed() < id){          
                rewardKind =  (int)GameUnit.ModuleDevice;
                determinedKind = (int)deviceKind;
            }
            else {
                rewardKind = (int)deviceKind;
                number = 1;
            }
            xmasReward = new XmasReward(enumKind, rewardKind, number,numberOfKind, determinedKind);
        }
        else if (XmasEventInfoSheet.Get(id).reward.Contains("Wingman")){
            WingmanKind wingmanKind = (WingmanKind)System.Enum.Parse(typeof(WingmanKind), XmasEventInfoSheet.Get(id).kindOfModule);
            enumKind = "WingmanKind";          
            if(Singleton<WingmanHandler>.Instance.GetWingmanInfo(wingmanKind).state == EquipmentState.Bought && Singleton<XmasEventManager>.Instance.GetRewardDatumPointClaimed() < id){
                rewardKind = (int)GameUnit.ModuleWingman;
                determinedKind = (int)wingmanKind;
            }
            else {
                rewardKind = (int)wingmanKind;
                number = 1;
            }
            xmasReward = new XmasReward(enumKind, rewardKind, number,numberOfKind, determinedKind);
        }      
        else if (XmasEventInfoSheet.Get(id).reward.Contains("Aircraft")){
            AircraftKind aircraftKind = (AircraftKind)System.Enum.Parse(typeof(AircraftKind), XmasEventInfoSheet.Get(id).kindOfModule);
            enumKind = "AircraftKind";          
            if(Singleton<AircraftHandler>.Instance.GetAircraftInfo(aircraftKind).state == EquipmentState.Bought && Singleton<XmasEventManager>.Instance.GetRewardDatumPointClaimed() < id){
                rewardKind =  (int)GameUnit.ModuleAircraft;
                determinedKind = (int)aircraftKind;
            }
            else {
                rewardKind = (int)aircraftKind;
                number = 1;
            }
            xmasReward = new XmasReward(enumKind, rewardKind, number, numberOfKind,determinedKind);
        }
        return xmasReward;
    }
    
    public static int[] GetPointEachDatum()
    {
        // Assumes the sheet is keyed by consecutive ids starting at 0, so position i in the
        // returned array holds the threshold of reward id i.
        int n = XmasEventInfoSheet.GetDictionary().Count;
        int[] pointPerDatum = new int[n];
        for (int i = 0; i < n; i ++){
            pointPerDatum[i] = XmasEventInfoSheet.Get(i).point;
        }
        return pointPerDatum;
    }
 
    public static int GetNumberOfBellWhenCompleteMission(string mission)
    {
        return XmasEventRewardSheet.Get(mission).numberOfBells;
    }

    public static string GetIAPProductID(XmasIAPKind kind)
    {
        return ShopXmasEventSheet.Get(kind.ToString()).productID;
    }
    public static int GetNumberOfBellToBuy(XmasIAPKind kind)
    {
        return ShopXmasEventSheet.Get(kind.ToString()).number;
    }


}
