/*
 * Tracks the event's bell count and the highest reward index already claimed, both loaded lazily
 * from saved keys and held in memory with sentinel values until first use. Bell totals are
 * compared with the per-reward point thresholds to find which reward ids are unlocked, ClaimReward
 * grants one id and advances the claimed index by one, and listeners are told through the three
 * Action fields. Fixed dates decide whether the event runs and which limited offer, if any, is
 * shown; leaving the event window wipes the bells, the claimed index and the daily counter.
 */
using UnityEngine;
using System.Collections.Generic;
using MoreMountains.Tools;
/// <summary>
/// Quản lý event xmas
/// </summary>
public class XmasEventManager : Singleton<XmasEventManager>
{

    private XmasBellGetInfo xmasBellGetInfo;
    /// <summary>
    /// -1 means not yet loaded, so every read goes through InitData first.
    /// </summary>
    private int numberOfBell = -1;
    /// <summary>
    /// -2 means not yet loaded and -1 means no reward claimed yet, so reward ids start at 0.
    /// </summary>
    private int rewardDatumPointGot = -2;
    private XmasOffer xmasOffer;

    /// <summary>
    /// Set to empty lambdas so they can be invoked without a null check.
    /// </summary>
    public System.Action OnGetNewDatum = () => { };
    public System.Action OnNumberOfBellChanged = () => { };
    public System.Action OnClaimedReward = () => { };


    System.DateTime startEventDate = new System.DateTime(2019, 4, 23, 0, 0, 0);
    System.DateTime targetDate = new System.DateTime(2019, 5, 12, 0, 0, 0);
    System.DateTime xmasOfferEquipmentStartDate = new System.DateTime(2019, 5, 17, 0, 0, 0);
    System.DateTime xmasOfferEquipmentEndDate = new System.DateTime(2019, 5, 20, 0, 0, 0);
    public int NumberOfBell
    {
        get
        {
            if (numberOfBell < 0)
            {
                InitData();
            }
            return numberOfBell;
        }

    }
    void InitData()
    {
        if (SaveLoadHandler.Exist("NumberOfCollectEnergyGot"))
        {
            numberOfBell = SaveLoadHandler.Load<int>("NumberOfCollectEnergyGot");
        }
        else
        {
            numberOfBell = 0;
            SaveNumberOfBell();
        }
    }

    /// <summary>
    /// Loading first matters: without it, the -1 sentinel would be added to and saved over the
    /// stored count. Only campaign gains count toward the daily total. OnGetNewDatum fires whenever
    /// any unlocked reward is still unclaimed, not only when a new threshold is crossed.
    /// </summary>
    public void PlusBell(int amount, bool isCampaign = false)
    {
        if (numberOfBell < 0)
        {
            InitData();
        }
        numberOfBell += amount;
        SaveNumberOfBell();
        OnNumberOfBellChanged();
        if (isCampaign)
        {
            PlusNumberOfBellPerDay(amount);
        }
        if (IsGetNewDatum())
        {
            OnGetNewDatum();
        }
        Singleton<FakeLeaderboardHandler>.Instance.UpdateEventUserScore(amount);
    }

    /// <summary>
    /// Clamps negatives to 0 but neither saves nor raises OnNumberOfBellChanged; call
    /// SaveNumberOfBell to persist.
    /// </summary>
    public void SetBell(int amount)
    {
        if (amount < 0)
            amount = 0;
        numberOfBell = amount;
    }

    public void SaveNumberOfBell()
    {
        SaveLoadHandler.Save("NumberOfCollectEnergyGot", numberOfBell);
    }


    /// <summary>
    /// Returns the index of the last threshold not above the bell count, assuming thresholds rise
    /// with the index. Example: with thresholds 10, 30 and 60, a count of 35 bells stops at index 2
    /// and returns 1; 5 bells return -1; 100 bells return 2.
    /// </summary>
    public int GetCurrentDatum()
    {
        if (numberOfBell < 0)
        {
            InitData();
        }

        int[] pointPerDatum = XmasEventInfoWrapper.GetPointEachDatum();


        for (int i = 0; i < pointPerDatum.Length; i++)
        {
            if (pointPerDatum[i] > numberOfBell)
            {
                return i - 1;
            }
        }

        return pointPerDatum.Length -1;
    }

    /// <summary>
    /// True while at least one unlocked reward is unclaimed.
    /// </summary>
    public bool IsGetNewDatum()
    {
        return GetCurrentDatum() > GetRewardDatumPointClaimed();
    }

    /// <summary>
    /// Example: a current index of 1 and a claimed index of -1 give 2, and GetRewardIdCanGet then
    /// lists ids 0 and 1.
    /// </summary>
    public int NumberOfRewardCanClaim()
    {
        return GetCurrentDatum() - GetRewardDatumPointClaimed();
    }

    public int[] GetRewardIdCanGet()
    {
        int[] rewardCanGet = new int[NumberOfRewardCanClaim()];

        for (int i = 0; i < rewardCanGet.Length; i ++)
        {
            rewardCanGet[i] = GetRewardDatumPointClaimed() + i + 1;
        }

        return rewardCanGet;
    }

    /// <summary>
    /// Loads once; a stored value below -1 is raised to -1, and a missing key is created with -1.
    /// </summary>
    public int GetRewardDatumPointClaimed()
    {
        if (rewardDatumPointGot < -1)
        {
            if (SaveLoadHandler.Exist("CollectEventRewardDatumPoint"))
            {
                rewardDatumPointGot = SaveLoadHandler.Load<int>("CollectEventRewardDatumPoint");
                if (rewardDatumPointGot < -1)
                    rewardDatumPointGot = -1;
            }
            else
            {
                rewardDatumPointGot = -1;
                SaveRewardDatumPointClaimed();
            }
        }
        return rewardDatumPointGot;
    }
    /// <summary>
    /// Like SetBell, this only changes memory; SaveRewardDatumPointClaimed writes it.
    /// </summary>
    public void SetRewardDatumPointClaimed(int rewardDatumPoint)
    {
        if (rewardDatumPoint < -1)
            rewardDatumPoint = -1;
        rewardDatumPointGot = rewardDatumPoint;
    }

    public void SaveRewardDatumPointClaimed()
    {
        SaveLoadHandler.Save("CollectEventRewardDatumPoint", rewardDatumPointGot);
    }

    public bool IsEventOpen()
    {

        // Opening compares today's local date with the start, so the event opens at the start of
        // that day; closing, below, compares UTC now with the end.
        return (DateTime1945.Now.Date.Subtract(startEventDate) >= System.TimeSpan.Zero);
    }
    public bool IsEventClosed()
    {
        return (targetDate.Subtract(DateTime1945.UTCNow) <= System.TimeSpan.Zero);
    }

    public System.DateTime GetEndDate()
    {
        return targetDate;
    }


    public System.DateTime GetStartDate()
    {
        return startEventDate;
    }

    /// <summary>
    /// Outside the window this also resets and saves the bells, the claimed index and the daily
    /// counter, but only when bells are above zero; NumberOfBell loads the saved count before that
    /// check.
    /// </summary>
    public bool IsInEvent()
    {
        if (IsEventOpen() && !IsEventClosed())
        {
            return true;
        }
        else
        {
            if (NumberOfBell > 0)
            {
                numberOfBell = 0;
                SaveNumberOfBell();
                rewardDatumPointGot = -1;
                SaveRewardDatumPointClaimed();

                xmasBellGetInfo = new XmasBellGetInfo();
                SaveXmasBellGetInfo();
            }
            return false;
        }
    }


    /// <summary>
    /// Call with the next unclaimed id, as listed by GetRewardIdCanGet, because the claimed index
    /// is incremented by one rather than set to id. Coin, gem, energy, chest and random-module
    /// rewards are collected into the returned list and granted through RewardConverter. Equipment
    /// rewards are applied directly through their handlers and are not in the list.
    /// </summary>
    public List<ItemRewardData>  ClaimReward(int id)
    {
        List<ItemRewardData> itemGotten = new List<ItemRewardData>();
        
        XmasReward xmasReward = XmasEventInfoWrapper.GetXmasReward(id);
        switch (xmasReward.kindOfEnum){
            case "GameUnit" :
                if (xmasReward.kindOfReward == (int)GameUnit.Coin || xmasReward.kindOfReward == (int)GameUnit.Gem || xmasReward.kindOfReward == (int)GameUnit.Energy){
                    ItemRewardData itemGettenData = new ItemRewardData((GameUnit)xmasReward.kindOfReward, xmasReward.number, -1);
                    itemGotten.Add(itemGettenData);
                }
                else if (xmasReward.kindOfReward == (int)GameUnit.ModuleAircraft){
                    // Shuffling the in-use indices and taking the first numberOfKind gives that
                    // many distinct random kinds, each receiving number modules.
                    List<int> listIdCanGet = new List<int>(Singleton<AircraftHandler>.Instance.GetAircraftIndexThatUsingInGame());
                    listIdCanGet.Shuffle();
                    for (int i = 0; i < xmasReward.numberOfKind; i++)
                    {
                        int idGet = listIdCanGet[i];
                        ItemRewardData itemGettenData = new ItemRewardData(GameUnit.ModuleAircraft, xmasReward.number, idGet);
                        itemGotten.Add(itemGettenData);
                    }
                }
                else if (xmasReward.kindOfReward == (int)GameUnit.ModuleWingman){
                    List<int> listIdCanGet = new List<int>(Singleton<WingmanHandler>.Instance.GetWingmanIndexThatUsingInGame());
                    listIdCanGet.Shuffle();
                    for (int i = 0; i < xmasReward.numberOfKind; i++)
                    {
                        int idGet = listIdCanGet[i];
                        ItemRewardData itemGettenData = new ItemRewardData(GameUnit.ModuleWingman, xmasReward.number, idGet);
                        itemGotten.Add(itemGettenData);
                    }
                }
                else if(xmasReward.kindOfReward == (int)GameUnit.ModuleDevice)
                {
                    List<int> listIdCanGet = new List<int>(Singleton<DeviceHandler>.Instance.GetDeviceIndexThatUsingInGame());
                    listIdCanGet.Shuffle();
                    for (int i = 0; i < xmasReward.numberOfKind; i++)
                    {
                        int idGet = listIdCanGet[i];
                        ItemRewardData itemGettenData = new ItemRewardData(GameUnit.ModuleDevice,  xmasReward.number, idGet);
                        itemGotten.Add(itemGettenData);
                    }
                }
                break;

            case "Chest" :
                ItemRewardData chestData = new ItemRewardData(GameUnit.Chest, xmasReward.number, xmasReward.kindOfReward);
                itemGotten.Add(chestData);
                break;


            case "AircraftKind":
                // A kindOfDeterminedModule below 0 means GetXmasReward chose the equipment itself;
                // otherwise it names the owned equipment that receives modules.
                if(xmasReward.kindOfDeterminedModule < 0) {
                     Singleton<AircraftHandler>.Instance.Buy((AircraftKind)xmasReward.kindOfReward);
                } else {
                    Singleton<AircraftHandler>.Instance.GetAircraftInfo((AircraftKind)xmasReward.kindOfDeterminedModule).AddModule(xmasReward.number);
                }
                break;
            case "WingmanKind":
                if(xmasReward.kindOfDeterminedModule < 0) {
                    Singleton<WingmanHandler>.Instance.Buy((WingmanKind)xmasReward.kindOfReward);
                } else {
                    Singleton<WingmanHandler>.Instance.GetWingmanInfo((WingmanKind)xmasReward.kindOfDeterminedModule).AddModule(xmasReward.number);
                }
                break;
            case "DeviceKind":
                if (xmasReward.kindOfDeterminedModule < 0)
                {
                    Singleton<DeviceHandler>.Instance.Buy((DeviceKind)xmasReward.kindOfReward);

                }
                else
                {
                    Singleton<DeviceHandler>.Instance.GetDeviceInfo((DeviceKind)xmasReward.kindOfDeterminedModule).AddModule(xmasReward.number);

                }
                break;
                
        }


        for (int i = 0; i < itemGotten.Count; i ++){
            // The datum label uses the list position plus one, not the reward id.
            RewardConverter.ClaimReward(itemGotten[i].kind, itemGotten[i].kindOfModule, itemGotten[i].amount, "complete_collect_event", "datum_" + (i + 1));
        }
        OnClaimedReward();
        rewardDatumPointGot ++;
        SaveLoadHandler.Save("CollectEventRewardDatumPoint", rewardDatumPointGot);
        PersistentSingleton<GameStatistic>.Instance.logForServer += "Claim Event";
        PersistentSingleton<GameStatistic>.Instance.UpdateToServer();
        return itemGotten;
    }


    /// <summary>
    /// Bells counted for one day; a stored instance dated another day is replaced on load.
    /// </summary>
    public class XmasBellGetInfo
    {
        public System.DateTime currentDate;
        public int numberOfBellGetPerday;
        public XmasBellGetInfo()
        {
            currentDate =  DateTime1945.Now;
            numberOfBellGetPerday = 0;
        }
    }
    public XmasBellGetInfo XmasBellInfo
    {
        get
        {
            if (xmasBellGetInfo == null)
            {
                InitBellInfo();
            }
            return xmasBellGetInfo;
        }

    }

    void InitBellInfo()
    {
        if (!SaveLoadHandler.Exist("CollectEnergyInfo"))
        {
            xmasBellGetInfo = new XmasBellGetInfo();
            SaveXmasBellGetInfo();
        }
        else
        {
            xmasBellGetInfo = SaveLoadHandler.Load<XmasBellGetInfo>("CollectEnergyInfo");
            if (xmasBellGetInfo.currentDate.Date != DateTime1945.Now.Date)
            {
                xmasBellGetInfo = new XmasBellGetInfo();
                SaveXmasBellGetInfo();
            }
        }
    }
    public void PlusNumberOfBellPerDay(int amount)
    {
        // Rechecked here because the cached instance can outlive the day it was created for.
        if (XmasBellInfo.currentDate.Date != DateTime1945.Now.Date)
        {
            xmasBellGetInfo = new XmasBellGetInfo();
        }
        XmasBellInfo.numberOfBellGetPerday += amount;
        SaveXmasBellGetInfo();
    }

    public void SaveXmasBellGetInfo()
    {
        SaveLoadHandler.Save("CollectEnergyInfo", XmasBellInfo);
    }

    public bool IsGetMaxBellPerDay()
    {
        return (XmasBellInfo.numberOfBellGetPerday >= GameDataInfo.MAX_BELL_CAN_GET_PER_DAY);
    }
    public bool IsCloseOfferXmasEquipment()
    {
        // True before the offer window starts or once its end has passed.
        return (xmasOfferEquipmentEndDate.Subtract(DateTime1945.Now) <= System.TimeSpan.Zero || xmasOfferEquipmentStartDate.Subtract(DateTime1945.Now) > System.TimeSpan.Zero);
    }

    public bool IsShowOfferWeekend()
    {
        return (DateTime1945.Now.DayOfWeek == System.DayOfWeek.Saturday | DateTime1945.Now.DayOfWeek == System.DayOfWeek.Sunday);
    }

    public bool IsShowOfferEquipment()
    {
        return (IsEventClosed() & !IsCloseOfferXmasEquipment());
    }

    /// <summary>
    /// Entries are aircraft, wingman and device, in that order, each true while that equipment is
    /// not bought.
    /// </summary>
    public bool[] GetStateOfOfferEquipment()
    {
        bool[] isAvailable = new bool[3];

        AircraftKind aircraftKind = GetAircraftSellInOffer();
        WingmanKind wingmanKind = GetWingmanSellInOffer();
        DeviceKind deviceKind = GetDeviceSellInOffer();

        isAvailable[0] = !(Singleton<AircraftHandler>.Instance.GetAircraftInfo(aircraftKind).state == EquipmentState.Bought);
        isAvailable[1] = !(Singleton<WingmanHandler>.Instance.GetWingmanInfo(wingmanKind).state == EquipmentState.Bought);
        isAvailable[2] = !(Singleton<DeviceHandler>.Instance.GetDeviceInfo(deviceKind).state == EquipmentState.Bought);
        return isAvailable;
    }

    /// <summary>
    /// Reads the equipment kind from reward id 11 (7 and 3 below) in whichever form GetXmasReward
    /// returns it. Owned equipment is reported as a module reward with its kind in
    /// kindOfDeterminedModule.
    /// </summary>
    public AircraftKind GetAircraftSellInOffer()
    {
        if(XmasEventInfoWrapper.GetXmasReward(11).kindOfDeterminedModule < 0) {
            return (AircraftKind)XmasEventInfoWrapper.GetXmasReward(11).kindOfReward;
        } else {
            return (AircraftKind)XmasEventInfoWrapper.GetXmasReward(11).kindOfDeterminedModule;
        }
    }
    public WingmanKind GetWingmanSellInOffer()
    {
        if(XmasEventInfoWrapper.GetXmasReward(7).kindOfDeterminedModule < 0) {
            return (WingmanKind)XmasEventInfoWrapper.GetXmasReward(7).kindOfReward;
        } else {
            return (WingmanKind)XmasEventInfoWrapper.GetXmasReward(7).kindOfDeterminedModule;
        }
    }
    public DeviceKind GetDeviceSellInOffer()
    {
        if(XmasEventInfoWrapper.GetXmasReward(3).kindOfDeterminedModule < 0){
            return (DeviceKind)XmasEventInfoWrapper.GetXmasReward(3).kindOfReward;
        } else {
            return (DeviceKind)XmasEventInfoWrapper.GetXmasReward(3).kindOfDeterminedModule;
        }

    }

    /// <summary>
    /// The offer is cached until its end date passes; when ResetOffer finds none applies, it stays
    /// null and is rebuilt on each call.
    /// </summary>
    public XmasOffer GetOffer()
    {
        if(xmasOffer == null) {
            ResetOffer();
        }  else {
            if(xmasOffer.endDate.Subtract(DateTime1945.Now) <= System.TimeSpan.Zero) {
                ResetOffer();
            }
        }
        return xmasOffer;
    }

    /// <summary>
    /// After the event closes, the equipment offer runs to its end date while its window is open.
    /// During the event, the weekend bell offer ends at the next Monday midnight: Saturday adds two
    /// days, Sunday adds one. Example: Saturday afternoon gives Monday 00:00. The IsInEvent call
    /// here may reset saved progress as a side effect.
    /// </summary>
    public void ResetOffer()
    {
        xmasOffer = null;
        if(IsEventClosed()) {
            if(!IsCloseOfferXmasEquipment()) {
                xmasOffer = new XmasOffer(OfferKind.XmasEquipment, xmasOfferEquipmentEndDate);
            }
        } else {
            if(IsInEvent()) {
                if(IsShowOfferWeekend()) {
                    System.DateTime endDate;
                    if(DateTime1945.Now.DayOfWeek == System.DayOfWeek.Saturday) {
                        endDate = new System.DateTime(DateTime1945.Now.AddDays(2).Year, DateTime1945.Now.AddDays(2).Month, DateTime1945.Now.AddDays(2).Day, 0, 0, 0);
                    } else {
                        endDate = new System.DateTime(DateTime1945.Now.AddDays(1).Year, DateTime1945.Now.AddDays(1).Month, DateTime1945.Now.AddDays(1).Day, 0, 0, 0);
                    }
                    xmasOffer = new XmasOffer(OfferKind.XmasBells, endDate);
                }
            }
        }
    }
    public class XmasOffer {
        public OfferKind kind;
        public System.DateTime endDate;
        public XmasOffer(OfferKind kind, System.DateTime endDate)
        {
            this.kind = kind;
            this.endDate = endDate;
        }
    }
}
