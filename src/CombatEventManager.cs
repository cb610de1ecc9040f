/*
 * Keeps the combat event's saved state: the event energy balance, a daily tally of energy earned,
 * the reward point last claimed, and a boss made of gun stocks with their HP and reward flags.
 * Most data loads lazily on first use from SaveLoadHandler keys, where a negative sentinel or null
 * means not loaded yet. A fight spends energy through FightBoss, then ChangeHpGunStock and
 * EndFight record and save the result. Dead gun stocks become claimable, and ClaimReward grants
 * and saves their reward. Event and offer windows are decided by comparing fixed start and end
 * times with the DateTime1945 clock.
 */
using MoreMountains.Tools;
using SkyGameKit;
using System;
using System.Collections.Generic;
using UnityEngine;

public class CombatEventManager : Singleton<CombatEventManager>
{
    #region combat_event_money

    /// <summary>
    /// Energy earned on one calendar day. The constructor stamps today's date with a zero count,
    /// and a record whose date is not today gets replaced by a fresh one.
    /// </summary>
    public class EventEnergyPerDay
    {
        public DateTime currentDate;
        public int numberOfEventEnergyGotCurrentDay;
        public EventEnergyPerDay()
        {
            currentDate = DateTime1945.Now.Date;
            numberOfEventEnergyGotCurrentDay = 0;
        }
    }

    #endregion

    #region offers

    /// <summary>
    /// A timed offer; once endDate passes, GetOffer stops returning it and builds a new one.
    /// </summary>
    public class CombatEventOffer
    {
        public OfferKind kind;
        public DateTime endDate;
        public CombatEventOffer(OfferKind kind, DateTime endDate)
        {
            this.kind = kind;
            this.endDate = endDate;
        }
    }

    #endregion

    #region combat_event_boss

    /// <summary>
    /// The boss as saved under the CombatEventBossState key. A gun stock's position in listEnemies
    /// is also its row in the boss and reward sheets and its reward id.
    /// </summary>
    public class CombatEventBossState
    {
        public string eventName;
        public List<EnemyInBossInfo> listEnemies;
        public int currentCompartment;
        public bool isFistTimeFighting;
        public CombatEventBossState(string eventName)
        {
            this.eventName = eventName;
            listEnemies = new List<EnemyInBossInfo>();
            currentCompartment = 0;
            isFistTimeFighting = true;
        }

        /// <summary>
        /// New gun stocks start with their reward unclaimed.
        /// </summary>
        public void AddEnemyToBoss(string id, EnemyStates state, long hp)
        {
            EnemyInBossInfo enemy = new EnemyInBossInfo();
            enemy.id = id;
            enemy.state = state;
            enemy.currentHp = hp;
            enemy.isCollectReward = false;
            listEnemies.Add(enemy);
        }
    }

    public class EnemyInBossInfo
    {
        public string id;
        public EnemyStates state;
        public long currentHp;
        public bool isCollectReward;
    }

    #endregion

    #region combat_event_data
    private const int time_event_in_days = 14;
    private const int time_sell_equipments_offer_after_event = 5;
    public const int number_of_event_energy_use_to_fight_boss = 1000;
    public const int number_of_gem_use_to_buy_energy = 150;
    private const string event_name = "HoliFestival";
    /// <summary>
    /// InitBossInfo creates this many gun stocks, with ids 0 to 11.
    /// </summary>
    private const int number_of_gunstock_in_boss = 12;
    #endregion

    #region data_save

    /// <summary>
    /// -1 means not loaded yet. The energy getter and the add, spend and check methods call
    /// InitData first while the value is negative.
    /// </summary>
    public int numberOfEventEnergy = -1;
    private EventEnergyPerDay eventEnergyGotPerDay;
    private CombatEventOffer offer;
    private CombatEventBossState combatEventBoss;
    public CombatEventBossStateServer combatEventBossStateServer;

    private DateTime startDate = new DateTime(2019, 03, 18, 0, 0, 0);
    private DateTime endDate = new DateTime(2019, 04, 01, 0, 0, 0);
    /// <summary>
    /// -2 means not loaded; -1, written on first load, means no reward claimed yet.
    /// </summary>
    private int rewardDatumPointGot = -2;

    private DateTime equipmentOfferTimeStart = new DateTime(2019, 04, 04, 0 ,0 ,0);
    private DateTime equipmentOfferTimeEnd = new DateTime(2019, 04, 08, 0 ,0 , 0);


    #endregion

    #region data

    #region event_energy

    public int NumberOfEventEnergy
    {
        get
        {
            if (numberOfEventEnergy < 0)
            {
                InitData();
            }
            return numberOfEventEnergy;
        }
    }

    #endregion

    #endregion

    #region method
    private void Start()
    {
        InitData();
    }

    /// <summary>
    /// Loads the balance, or on first run starts at 0 and saves it so the key exists next time.
    /// </summary>
    private void InitData()
    {
        if (SaveLoadHandler.Exist("NumberOfBowlGot"))
        {
            numberOfEventEnergy = SaveLoadHandler.Load<int>("NumberOfBowlGot");
        }
        else
        {
            numberOfEventEnergy = 0;
            SaveNumberOfEnergy();
        }
    }

    public void SaveNumberOfEnergy()
    {
        SaveLoadHandler.Save("NumberOfBowlGot", numberOfEventEnergy);
    }

    private void SetStartDate(DateTime startDate)
    {
        this.startDate = startDate;
    }

    public void PlusEventEnergy(int amount , bool isCampaign = false)
    {
        if (numberOfEventEnergy < 0)
        {
            InitData();
        }
        numberOfEventEnergy += amount;
        // Only campaign income adds to the daily tally here.
        if(isCampaign) PlusEventEnergyPerDay(amount);
        SaveNumberOfEnergy();
    }

    public void MinusEventEnergy(int amount)
    {
        if (numberOfEventEnergy < 0)
        {
            InitData();
        }
        numberOfEventEnergy -= amount;
        SaveLoadAdapter.SaveNumberOfEventEnergy(numberOfEventEnergy);
    }

    public bool CheckEventEnergyEnoughToDoSomeThing(int amount)
    {
        if (numberOfEventEnergy < 0)
        {
            InitData();
        }
        return (numberOfEventEnergy >= amount);
    }

    public bool IsEventOpen()
    {
        // Compares whole dates, so the event counts as open from the start of the start day.
        TimeSpan t = DateTime1945.Now.Date.Subtract(startDate);
        return (t >= TimeSpan.Zero);
    }

    public bool IsEventClosed()
    {
        // Uses the UTC clock with time of day, so the event closes the moment endDate is reached.
        TimeSpan t = endDate.Subtract(DateTime1945.UTCNow);
        return (t <= TimeSpan.Zero);
    }

    public DateTime GetEndDate()
    {
        return endDate;
    }

    public DateTime GetStartDate()
    {
        return startDate;
    }

    public bool IsInEvent()
    {
        return IsEventOpen() && !IsEventClosed();
    }

    public List<ItemRewardData> ClaimReward(int id)
    {
        List<ItemRewardData> items = new List<ItemRewardData>();
        XmasReward reward = CombatEventWrapper.GetReward(id);
        // GetReward decides the kind. Currency, module and chest rewards go into the returned
        // list, while equipment rewards are granted here directly and leave the list empty.
        switch (reward.kindOfEnum)
        {
            case "GameUnit":
                if (reward.kindOfReward == (int)GameUnit.Dollar || reward.kindOfReward == (int)GameUnit.Gold || reward.kindOfReward == (int)GameUnit.Gem)
                {
                    ItemRewardData itemRewardData = new ItemRewardData((GameUnit)reward.kindOfReward, reward.number, -1);
                    items.Add(itemRewardData);
                }
                else if (reward.kindOfReward == (int)GameUnit.ModuleAircraft)
                {
                    int[] ArrAircraftIndexInGame = AircraftHandler.Instance.GetAircraftIndexThatUsingInGame();
                    List<int> listAircraftInGame = new List<int>(ArrAircraftIndexInGame);
                    // Shuffling and then taking the first numberOfKind gives that many distinct
                    // aircraft. For example, indices [0, 2, 5] shuffled to [5, 0, 2] with
                    // numberOfKind 2 give modules for 5 and 0. numberOfKind must not exceed the
                    // number of indices.
                    listAircraftInGame.Shuffle();
                    for (int i = 0; i < reward.numberOfKind; i++)
                    {
                        int aircraftIndex = listAircraftInGame[i];
                        ItemRewardData itemRewardData = new ItemRewardData(GameUnit.ModuleAircraft, reward.number, aircraftIndex);
                        items.Add(itemRewardData);
                    }
                }
                else if (reward.kindOfReward == (int)GameUnit.ModuleWingman)
                {
                    int[] ArrWingmanIndexInGame = WingmanHandler.Instance.GetWingmanIndexThatUsingInGame();
                    List<int> listWingmanInGame = new List<int>(ArrWingmanIndexInGame);
                    // The same distinct random pick as the aircraft branch, over wingman indices.
                    listWingmanInGame.Shuffle();
                    for (int k = 0; k < reward.numberOfKind; k++)
                    {
                        int wingmanIndex = listWingmanInGame[k];
                        ItemRewardData itemRewardData = new ItemRewardData(GameUnit.ModuleWingman, reward.number, wingmanIndex);
                        items.Add(itemRewardData);
                    }
                }
                else if (reward.kindOfReward == (int)GameUnit.ModuleDevice)
                {
                    int[] ArrDeviceIndexInGame = DeviceHandler.Instance.GetDeviceIndexThatUsingInGame();
                    List<int> listDeviceInGame = new List<int>(ArrDeviceIndexInGame);
                    listDeviceInGame.Shuffle();
                    for (int i = 0; i < reward.numberOfKind; i++)
                    {
                        int deviceIndex = listDeviceInGame[i];
                        ItemRewardData itemRewardData = new ItemRewardData(GameUnit.ModuleDevice, reward.number, deviceIndex);
                        items.Add(itemRewardData);
                    }
                }
                break;
            case "Chest":
                // For chests, kindOfReward holds the ChestKind and fills the module slot.
                ItemRewardData itemRewardDataChest = new ItemRewardData(GameUnit.Chest, reward.number, reward.kindOfReward);
                items.Add(itemRewardDataChest);
                break;
            case "AircraftKind":
                // A negative determined module means the equipment itself is granted. Otherwise
                // GetReward found the equipment already owned and gives reward.number modules for
                // that kind.
                if (reward.kindOfDeterminedModule < 0)
                {
                    AircraftHandler.Instance.Buy((AircraftKind)reward.kindOfReward);
                }
                else
                {
                    AircraftHandler.Instance.GetAircraftInfo((AircraftKind)reward.kindOfDeterminedModule).AddModule(reward.number);
                }
                break;
            case "WingmanKind":
                if (reward.kindOfDeterminedModule < 0)
                {
                    WingmanHandler.Instance.Buy((WingmanKind)reward.kindOfReward);
                }
                else
                {
                    WingmanHandler.Instance.GetWingmanInfo((WingmanKind)reward.kindOfDeterminedModule).AddModule(reward.number);
                }
                break;
            case "DeviceKind":
                if (reward.kindOfDeterminedModule < 0)
                {
                    DeviceHandler.Instance.Buy((DeviceKind)reward.kindOfReward);
                }
                else
                {
                    DeviceHandler.Instance.GetDeviceInfo((DeviceKind)reward.kindOfDeterminedModule).AddModule(reward.number);
                }
                break;

        }

        for (int i = 0; i < items.Count; i++)
        {
            // Each listed item is granted through RewardConverter with the same source tags.
            RewardConverter.ClaimReward(items[i].kind, items[i].kindOfModule, items[i].amount, "complete_combat_event", "stage_normal");
        }

        // Records id as the last claimed point and flags that gun stock, then saves both before
        // reporting to the server. GetReward compares later ids against this point.
        rewardDatumPointGot = id;
        combatEventBoss.listEnemies[id].isCollectReward = true;

        Save();
        SaveRewardDatumPointClaimed();

        PersistentSingleton<GameStatistic>.Instance.logForServer += "Claim Event";
        PersistentSingleton<GameStatistic>.Instance.UpdateToServer();
        return items;
    }

    public List<int> GetListRewardIDCanClaim()
    {
        List<int> listRewardReady = new List<int>();
        int lengthList = CombatEventBoss.listEnemies.Count;
        for (int i = 0; i < lengthList; i++)
        {
            // Claimable means dead with the reward not yet taken. The returned values are list
            // indices, which ClaimReward takes as ids.
            if (CombatEventBoss.listEnemies[i].state == EnemyStates.Dead && !CombatEventBoss.listEnemies[i].isCollectReward)
            {
                listRewardReady.Add(i);
            }
        }
        return listRewardReady;
    }


    public int GetRewardDatumPointClaimed()
    {
        if (rewardDatumPointGot < -1)
        {
            if (SaveLoadHandler.Exist("HoliRewardDatumPoint"))
            {
                rewardDatumPointGot = SaveLoadHandler.Load<int>("HoliRewardDatumPoint");
            }
            else
            {
                rewardDatumPointGot = -1;
                SaveRewardDatumPointClaimed();
            }

        }
        return rewardDatumPointGot;
    }

    public void SetDatumPointGot(int amount)
    {
        rewardDatumPointGot = amount;
        SaveRewardDatumPointClaimed();
    }

    public void SaveRewardDatumPointClaimed()
    {
        SaveLoadHandler.Save("HoliRewardDatumPoint", rewardDatumPointGot);
    }

    #endregion

    #region method_event_energy

    public EventEnergyPerDay EventEnergyGotPerDay
    {
        get
        {
            if (eventEnergyGotPerDay == null)
            {
                InitEventEnergyPerDay();
            }
            return eventEnergyGotPerDay;
        }
    }

    private void InitEventEnergyPerDay()
    {
        if (SaveLoadHandler.Exist("HoliEventEnergyPerDay"))
        {
            eventEnergyGotPerDay = SaveLoadHandler.Load<EventEnergyPerDay>("HoliEventEnergyPerDay");
            // A record saved on an earlier day is replaced, so the tally restarts each day.
            if (eventEnergyGotPerDay.currentDate != DateTime1945.Now.Date) CreateNewEventEnergyPerDay();
        }
        else
        {
            CreateNewEventEnergyPerDay();
        }
    }

    private void CreateNewEventEnergyPerDay()
    {
        eventEnergyGotPerDay = new EventEnergyPerDay();
        SaveLoadHandler.Save("HoliEventEnergyPerDay", eventEnergyGotPerDay);
    }

    /// <summary>
    /// With today's date the values are saved. With any other date they are not saved; the saved
    /// record is reloaded instead and replaced by a fresh one if it is not from today.
    /// </summary>
    public void SetEnergyGotPerDay(DateTime date, int amount)
    {
        eventEnergyGotPerDay.currentDate = date;
        eventEnergyGotPerDay.numberOfEventEnergyGotCurrentDay = amount;
        if (eventEnergyGotPerDay.currentDate != DateTime1945.Now.Date)
        {
            InitEventEnergyPerDay();
        }
        else
        {
            SaveLoadHandler.Save("HoliEventEnergyPerDay", eventEnergyGotPerDay);
        }
    }

    private void PlusEventEnergyPerDay(int amount)
    {
        // Day rollover: for example, 300 recorded yesterday plus 50 today leaves a tally of 50,
        // not 350.
        if (EventEnergyGotPerDay.currentDate != DateTime1945.Now.Date)
        {
            eventEnergyGotPerDay = new EventEnergyPerDay();
        }
        EventEnergyGotPerDay.numberOfEventEnergyGotCurrentDay += amount;
        SaveLoadHandler.Save("HoliEventEnergyPerDay", eventEnergyGotPerDay);
    }

    public bool IsGetMaxBellPerDay()
    {
        // Reached once today's tally equals or passes the daily cap.
        return EventEnergyGotPerDay.numberOfEventEnergyGotCurrentDay >= GameDataInfo.MAX_BELL_CAN_GET_PER_DAY;
    }

    #endregion

    #region method_offers

    /// <summary>
    /// The three offer items are fixed, and GetStateOfOfferEquipment checks these same kinds.
    /// </summary>
    public AircraftKind GetAircraftSellInOffer()
    {
        return AircraftKind.XP55Ascender;
    }

    public WingmanKind GetWingmanSellInOffer()
    {
        return WingmanKind.A10Warthog;
    }

    public DeviceKind GetDeviceSellInOffer()
    {
        return DeviceKind.BouncingShot;
    }

    /// <summary>
    /// Cached until its endDate passes. A null result from ResetOffer is rebuilt on each call.
    /// </summary>
    public CombatEventOffer GetOffer()
    {
        if (offer == null)
        {
            ResetOffer();
        }
        else
        {
            if (offer.endDate.Subtract(DateTime1945.Now) <= TimeSpan.Zero)
            {
                ResetOffer();
            }
        }
        return offer;
    }

    /// <summary>
    /// After the event closes, only the equipment offer can apply; during the event, only the
    /// energy offer can. Before the event opens, offer stays null.
    /// </summary>
    public void ResetOffer()
    {
        offer = null;
        if (IsEventClosed())
        {
            if (IsShowEquipmentOffer())
            {
                offer = new CombatEventOffer(OfferKind.CombatEquipment, equipmentOfferTimeEnd);
            }
        }
        else if (IsInEvent())
        {
            if (IsShowEventEnergyOffer())
            {
                DateTime timeReturn;
                if (DateTime1945.Now.DayOfWeek == DayOfWeek.Saturday)
                {
                    // For example, Saturday 15:00 gives Monday 00:00 here, and Sunday 10:00 also
                    // gives Monday 00:00 through the else branch.
                    timeReturn = new DateTime(DateTime1945.Now.AddDays(2).Year, DateTime1945.Now.AddDays(2).Month, DateTime1945.Now.AddDays(2).Day, 0, 0, 0);
                }
                else
                {
                    timeReturn = new DateTime(DateTime1945.Now.AddDays(1).Year, DateTime1945.Now.AddDays(1).Month, DateTime1945.Now.AddDays(1).Day, 0, 0, 0);
                }
                offer = new CombatEventOffer(OfferKind.CombatEnergy, timeReturn);
            }
        }
    }

    public bool IsShowEquipmentOffer()
    {
        // These are strict comparisons on whole dates. On the offer's start day or end day the
        // difference is zero, so the offer shows only on the days strictly between, and only after
        // the event's endDate.
        return ((equipmentOfferTimeEnd.Subtract(DateTime1945.Now.Date) > TimeSpan.Zero) && (equipmentOfferTimeStart.Subtract(DateTime1945.Now.Date) < TimeSpan.Zero) && (endDate.Subtract(DateTime1945.Now) < TimeSpan.Zero));
    }

    public bool IsShowEventEnergyOffer()
    {
        // Shown on Saturdays, Sundays, the event's first day and the day after, and only before
        // endDate.
        return ((DateTime1945.Now.DayOfWeek == DayOfWeek.Saturday || DateTime1945.Now.DayOfWeek == DayOfWeek.Sunday || DateTime1945.Now.Date == startDate.Date || DateTime1945.Now.Date == startDate.AddDays(1).Date) && (endDate.Subtract(DateTime1945.Now) > TimeSpan.Zero));
    }

    public bool[] GetStateOfOfferEquipment()
    {
        // The order is aircraft, wingman, device; true means not bought yet.
        bool[] listState = new bool[3];
        listState[0] = (AircraftHandler.Instance.GetAircraftInfo(AircraftKind.XP55Ascender).state != EquipmentState.Bought);
        listState[1] = (WingmanHandler.Instance.GetWingmanInfo(WingmanKind.A10Warthog).state != EquipmentState.Bought);
        listState[2] = (DeviceHandler.Instance.GetDeviceInfo(DeviceKind.BouncingShot).state != EquipmentState.Bought);
        return listState;
    }

    public DateTime GetEndOfOffer()
    {
        if (IsShowEventEnergyOffer())
        {
            // The same end as ResetOffer's energy offer: Monday midnight from a Saturday, else the
            // next midnight.
            return DateTime1945.Now.AddDays(DateTime1945.Now.DayOfWeek == DayOfWeek.Saturday ? 2 : 1).Date;
        }
        else
        {
            // Otherwise the equipment offer's fixed end is returned, even outside its window.
            return equipmentOfferTimeEnd;
        }
    }

    #endregion

    #region method_event_boss

    /// <summary>
    /// Loads or creates the boss on first access. ChangeHpGunStock reads the backing field
    /// directly, so this property must have been read before it is called.
    /// </summary>
    public CombatEventBossState CombatEventBoss
    {
        get
        {
            if (combatEventBoss == null)
            {
                InitBossInfo();
            }
            return combatEventBoss;
        }
    }

    public void SetDataForServer()
    {
        // Builds a parallel copy for the server with enemy states as strings. ChangeHpGunStock
        // updates it by the same index, so it must match listEnemies entry for entry.
        combatEventBossStateServer = new CombatEventBossStateServer();
        combatEventBossStateServer.currentCompartment = CombatEventBoss.currentCompartment;
        combatEventBossStateServer.eventName = CombatEventBoss.eventName;
        combatEventBossStateServer.isFistTimeFighting = CombatEventBoss.isFistTimeFighting;
        combatEventBossStateServer.listEnemies = new List<EnemyInBossInfoServer>();
        int listEnemiesLength = combatEventBoss.listEnemies.Count;
        for (int i = 0; i < listEnemiesLength; i++)
        {
            EnemyInBossInfoServer data = new EnemyInBossInfoServer();
            data.id = CombatEventBoss.listEnemies[i].id;
            data.currentHp = CombatEventBoss.listEnemies[i].currentHp;
            data.isCollectReward = CombatEventBoss.listEnemies[i].isCollectReward;
            data.state = CombatEventBoss.listEnemies[i].state.ToString();
            combatEventBossStateServer.listEnemies.Add(data);
        }
    }

    public void InitBossInfo()
    {
        if (SaveLoadHandler.Exist("CombatEventBossState"))
        {
            combatEventBoss = SaveLoadHandler.Load<CombatEventBossState>("CombatEventBossState");
            // Saved HP is clamped to the current sheet values before use.
            CheckHpGunStock();
        }
        else
        {
            combatEventBoss = new CombatEventBossState(event_name);
            for (int i = 0; i < number_of_gunstock_in_boss; i++)
            {
                // The loop index serves as both the string id and the sheet row, giving each gun
                // stock its full sheet HP.
                combatEventBoss.AddEnemyToBoss(i.ToString(), EnemyStates.Live, CombatEventWrapper.GetHpOfEnemy(i));
            }
            Save();
        }
        SetDataForServer();
    }

    public void CheckHpGunStock()
    {
        int length = combatEventBoss.listEnemies.Count;
        for (int i = 0; i < length; i++)
        {
            // For example, a saved HP of 5000 with a sheet HP of 4000 becomes 4000; a lower saved
            // HP is kept.
            if (combatEventBoss.listEnemies[i].currentHp > CombatEventWrapper.GetHpOfEnemy(i)) combatEventBoss.listEnemies[i].currentHp = CombatEventWrapper.GetHpOfEnemy(i);
        }
        Save();
    }

    public void ChangeHpGunStock(int id , long hp)
    {
        // HP at or below zero marks the gun stock Dead, and nothing here sets it back to Live. The
        // value is stored as given, so -20 stays -20.
        if(hp <= 0)
        {
            combatEventBoss.listEnemies[id].state = EnemyStates.Dead;
            combatEventBossStateServer.listEnemies[id].state = combatEventBoss.listEnemies[id].state.ToString();
        }
        combatEventBoss.listEnemies[id].currentHp = hp;
        combatEventBossStateServer.listEnemies[id].currentHp = hp;
    }

    public bool FightBoss()
    {
        // For example, a balance of 1200 becomes 200 and returns true, while 900 returns false and
        // spends nothing.
        if (NumberOfEventEnergy < number_of_event_energy_use_to_fight_boss) return false;
        MinusEventEnergy(number_of_event_energy_use_to_fight_boss);
        return true;
    }

    public void EndFight()
    {
        // Ending any fight clears the first-fight flag and saves both energy and boss state.
        if (CombatEventBoss.isFistTimeFighting) CombatEventBoss.isFistTimeFighting = false;
        SaveNumberOfEnergy();
        Save();
    }

    #endregion

    #region save

    public void Save()
    {
        // Goes through the property, so saving before any load first loads or creates the boss.
        SaveLoadHandler.Save("CombatEventBossState", CombatEventBoss);
    }

    #endregion
}
