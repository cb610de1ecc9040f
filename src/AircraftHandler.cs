/*
 * Keeps one AircraftInfoNew per AircraftKind value, loads or migrates them from saved data on
 * first use, and mirrors the owned aircraft into listAircraftsInfoServer as a server payload.
 * InitData runs lazily from Start, GetAircraftInfo or Buy, and ends by rebuilding the server list.
 * Later changes through Upgrade, PlusModuleAircraft and Buy patch single entries of that list by
 * id. Upgrade spends either money or modules, falling back on the shared golden-aircraft module
 * pool, and raises static events for listeners. GetListAfterSort builds the display order:
 * aircraft held in slots first, then bought, unlocked and locked ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MoreMountains.Tools;
using UnityEngine.SceneManagement;

public class AircraftHandler : Singleton<AircraftHandler>
{
    AircraftInfo[] aircraftsInfo;
    /// <summary>
    /// Indexed by the integer value of AircraftKind, so lookups rely on the enum values running
    /// from 0 to count-1.
    /// </summary>
    private AircraftInfoNew[] aircraftsInfoNew;
    /// <summary>
    /// Rebuilt wholesale by SetDataForServer and patched in place by UpdateAircraftInfoServer;
    /// holds only Bought or Unlocked aircraft from the in-game index list.
    /// </summary>
    public List<EquipmentInfoServer> listAircraftsInfoServer;
    // List Index of Aircraft in Game
    private int[] betaAircraftIndex = {0, 2, 4, 5, 10, 12, 16, 18, 19, 21, 22, 24, 25};
    private AircraftKind[] craftAircraftIndex = { AircraftKind.Su34Fullback };
    
    /// <summary>
    /// Initialised with empty lambdas so invoking the events works even with no subscribers.
    /// </summary>
    public static event Action<AircraftKind> OnUpgradedSuccess = (a) => { };
    /// <summary>
    /// Carries the aircraft, the currency that ran short and how much more of it is needed.
    /// </summary>
    public static event Action<AircraftKind, GameUnit, int> OnUpgradedFail = (a, b, c) => { };
    public static event Action<AircraftKind, int> OnModuleAircraftChanged = (a, b) => { };

    //this function is for make a list of aircrafts for api server
    public void SetDataForServer()
    {

        listAircraftsInfoServer = new List<EquipmentInfoServer>();
        // Walks the in-game index list rather than the whole enum, so aircraft outside that list
        // never reach the server payload.
        for (int i = 0; i < GetAircraftIndexThatUsingInGame().Length; i++)
        {
            // Locked aircraft are left out; only Bought and Unlocked ones are sent.
            if (GetAircraftInfo((AircraftKind) GetAircraftIndexThatUsingInGame()[i]).state == EquipmentState.Bought ||
                GetAircraftInfo((AircraftKind) GetAircraftIndexThatUsingInGame()[i]).state == EquipmentState.Unlocked)
            {
                EquipmentInfoServer aircraft = new EquipmentInfoServer();
                aircraft.id = (int) GetAircraftInfo((AircraftKind) GetAircraftIndexThatUsingInGame()[i]).id;
                aircraft.rank = GetAircraftInfo((AircraftKind) GetAircraftIndexThatUsingInGame()[i]).GetRank();
                aircraft.subRank = GetAircraftInfo((AircraftKind) GetAircraftIndexThatUsingInGame()[i]).GetSubrank();
                aircraft.moduleNumber = (int) GetAircraftInfo((AircraftKind) GetAircraftIndexThatUsingInGame()[i]).moduleNumber;
                aircraft.craftNumber = (int) GetAircraftInfo((AircraftKind) GetAircraftIndexThatUsingInGame()[i]).craftNumber;
                // State travels as the enum name string, for example "Bought".
                aircraft.state = GetAircraftInfo((AircraftKind) GetAircraftIndexThatUsingInGame()[i]).state.ToString();
                listAircraftsInfoServer.Add(aircraft);
            }
        }
    }

    //update data that server need when the player increase their equipment
    private void UpdateAircraftInfoServer(int id)
    {
        // Linear search by id; an aircraft with no entry yet, such as one that was Locked when the
        // list was last rebuilt, is not added here but only by a later SetDataForServer.
        for (int i = 0; i < listAircraftsInfoServer.Count; i++)
        {
            if (listAircraftsInfoServer[i].id == id)
            {
                listAircraftsInfoServer[i].rank = GetAircraftInfo((AircraftKind)id).GetRank();
                listAircraftsInfoServer[i].subRank = GetAircraftInfo((AircraftKind)id).GetSubrank();
                listAircraftsInfoServer[i].moduleNumber = (int) GetAircraftInfo((AircraftKind) id).moduleNumber;
                listAircraftsInfoServer[i].craftNumber = (int) GetAircraftInfo((AircraftKind) id).craftNumber;
                listAircraftsInfoServer[i].state = GetAircraftInfo((AircraftKind) id).state.ToString();
                break;
            }
        }
    }

    /// <summary>
    /// Loads data only if an earlier GetAircraftInfo or Buy has not already done so, then
    /// subscribes to promotions; OnDestroy removes the subscription.
    /// </summary>
    private void Start()
    {
        if (aircraftsInfoNew == null)
            InitData();
        UserInfo.OnPilotPromoted += OnPilotPromoted;
    }

    /// <summary>
    /// Re-evaluates every aircraft's lock state against the new pilot rank, then rebuilds the
    /// server list so newly unlocked aircraft appear in it.
    /// </summary>
    private void OnPilotPromoted(int currentRank)
    {
        for (int i = 0, len = aircraftsInfoNew.Length; i < len; i++)
        {
            aircraftsInfoNew[i].CheckUnlock(currentRank);
        }
        SetDataForServer();
    }

    /// <summary>
    /// Chooses one of three sources: per-aircraft keys in the new format prefixed "Aircraft_", keys
    /// in the older AircraftInfo format named after the kind, or fresh defaults. Whether the
    /// BoeingP26Peashooter key exists decides which format is used.
    /// </summary>
    private void InitData()
    {
        var count = Enum.GetNames(typeof(AircraftKind)).Length;
        aircraftsInfoNew = new AircraftInfoNew[count];
        if (SaveLoadHandler.Exist($"Aircraft_{AircraftKind.BoeingP26Peashooter}"))
        {
            for (int i = 0; i < count; i++)
            {
                var key = $"Aircraft_{((AircraftKind) i)}";
                AircraftInfoNew aircraft;
                if (SaveLoadHandler.Exist(key))
                {
                    aircraft = SaveLoadHandler.Load<AircraftInfoNew>(key);
                }
                else
                {
                    // A kind with no saved record gets default data, saved at once so the next
                    // load finds it.
                    aircraft = new AircraftInfoNew(i);
                    aircraft.Save();
                }

                aircraftsInfoNew[i] = aircraft;
                // Lock state is refreshed from the current pilot rank before the start-rank check
                // below reads it.
                aircraftsInfoNew[i].CheckUnlock(UserInfoHandler.Instance.UserInfo.pilotRank);
                // A Locked aircraft whose saved rank is above the sheet's start rank is reset to
                // that start rank and saved, so locked aircraft keep no rank beyond their starting
                // one.
                if (aircraftsInfoNew[i].state == EquipmentState.Locked &&
                    aircraftsInfoNew[i].GetRank() > AircraftInfoInitSheet.Get(i).startRank)
                {
                    aircraftsInfoNew[i].SetRank(AircraftInfoInitSheet.Get(i).startRank);
                    aircraftsInfoNew[i].Save();
                }
            }
        }
        else if (SaveLoadHandler.Exist(AircraftKind.BoeingP26Peashooter.ToString()))
        {
            // Migration path: each old record is copied field by field into a new AircraftInfoNew
            // and saved under the new key, so on later runs the new-format branch above is taken.
            for (int i = 0; i < count; i++)
            {
                AircraftInfo oldInfo;
                if (SaveLoadHandler.Exist(((AircraftKind) i).ToString()))
                {
                    oldInfo = SaveLoadHandler.Load<AircraftInfo>(((AircraftKind) i).ToString());
                }
                else
                {
                    oldInfo = new AircraftInfo(i);
                    oldInfo.Save();
                }

                var aircraft = new AircraftInfoNew(i);
                aircraft.SetRank(oldInfo.GetRank());
                aircraft.SetSubrank(oldInfo.GetSubrank());
                aircraft.SetModule(oldInfo.moduleNumber);
                aircraft.SetState(oldInfo.state);
                aircraft.SetCraft(oldInfo.craftNumber);
                aircraft.Save();

                aircraftsInfoNew[i] = aircraft;
                aircraftsInfoNew[i].CheckUnlock(UserInfoHandler.Instance.UserInfo.pilotRank);
            }
        }
        else
        {
            // No save data at all: every aircraft starts from its defaults and is saved
            // immediately.
            for (int i = 0; i < count; i++)
            {
                var aircraft = new AircraftInfoNew(i);
                aircraft.Save();

                aircraftsInfoNew[i] = aircraft;
                aircraftsInfoNew[i].CheckUnlock(UserInfoHandler.Instance.UserInfo.pilotRank);
            }
        }
        // Runs after the array is filled, so the GetAircraftInfo calls inside see loaded data and
        // do not re-enter InitData.
        SetDataForServer();
    }

    /// <summary>
    /// Loads lazily on first call; the kind's integer value indexes the array directly.
    /// </summary>
    public AircraftInfoNew GetAircraftInfo(AircraftKind kind)
    {
        if (aircraftsInfoNew == null)
            InitData();
        return aircraftsInfoNew[(int) kind];
    }

    /// <summary>
    /// Reads the cost of the next level as a (unit, amount) pair. Unlike GetAircraftInfo it does
    /// not call InitData, so the array must already be loaded.
    /// </summary>
    public bool Upgrade(AircraftKind kind)
    {
        var currentLevel = aircraftsInfoNew[(int) kind].GetLevel();
        var upgradeInfo = AircraftUpgradeInfoWrapper.GetGameUnitToUpgrade(currentLevel + 1);
        if (upgradeInfo.Item1 == GameUnit.Money)
        {
            if (GameUnitWrapper.Instance.Money < upgradeInfo.Item2)
            {
                // Reports the shortfall, e.g. a cost of 500 with 320 money reports 180.
                OnUpgradedFail?.Invoke(kind, GameUnit.Money, upgradeInfo.Item2 - GameUnitWrapper.Instance.Money);
                return false;
            }

            // Money is deducted before the level rises; afterwards events fire and the server
            // entry, quest progress, resource log and stats upload are updated.
            GameUnitWrapper.Instance.MinusMoney(upgradeInfo.Item2);
            aircraftsInfoNew[(int) kind].Upgrade();
            OnUpgradedSuccess?.Invoke(kind);
            OnModuleAircraftChanged?.Invoke(kind, (int)aircraftsInfoNew[(int)kind].moduleNumber);
            QuestHandlerRework.Instance.DoTheQuest(QuestName.PrepareForBattle, 1);
            UpdateAircraftInfoServer((int) kind);
            LogResourceManager.LogResource("sink","upgrade","upgrade_aircraft","gold", upgradeInfo.Item2);
            PersistentSingleton<GameStatistic>.Instance.logForServer += $"Gold -" + upgradeInfo.Item2 + $"upgrade A {kind}";
            PersistentSingleton<GameStatistic>.Instance.UpdateToServer();
            return true;
        }
        else
        {
            // Module upgrades may draw on the aircraft's own modules plus the shared
            // golden-aircraft pool.
            var totalModule = (int)aircraftsInfoNew[(int) kind].moduleNumber + GameUnitWrapper.Instance.ModuleGoldenAircraft;
            if (totalModule < upgradeInfo.Item2)
            {
                OnUpgradedFail?.Invoke(kind, GameUnit.ModuleAircraft, upgradeInfo.Item2 - totalModule);
                return false;
            }
            // Own modules are spent first. Example: cost 10, own 6, golden 8 gives a total of 14,
            // which passes; the golden pool loses 4 and own modules drop to 0.
            if ((int)aircraftsInfoNew[(int) kind].moduleNumber < upgradeInfo.Item2)
            {
                PersistentSingleton<GameStatistic>.Instance.logForServer += $"Module A {kind} -" + (int) aircraftsInfoNew[(int) kind].moduleNumber + ", Golden Aircraft -" + (upgradeInfo.Item2 - (int) aircraftsInfoNew[(int) kind].moduleNumber) + " upgrade A";
                GameUnitWrapper.Instance.MinusModuleGoldenAircraft(upgradeInfo.Item2 - (int)aircraftsInfoNew[(int) kind].moduleNumber);
                aircraftsInfoNew[(int) kind].MinusModule((int) aircraftsInfoNew[(int) kind].moduleNumber);
            }
            else
            {
                // Enough own modules: only those are spent and the golden pool is untouched.
                aircraftsInfoNew[(int) kind].MinusModule(upgradeInfo.Item2);
                PersistentSingleton<GameStatistic>.Instance.logForServer += $"Module A {kind} -" + upgradeInfo.Item2 + " upgrade A";
            }
            aircraftsInfoNew[(int) kind].Upgrade();
            OnUpgradedSuccess?.Invoke(kind);
            OnModuleAircraftChanged?.Invoke(kind, (int)aircraftsInfoNew[(int)kind].moduleNumber);
            QuestHandlerRework.Instance.DoTheQuest(QuestName.PrepareForBattle, 1);
            UpdateAircraftInfoServer((int)kind);
            PersistentSingleton<GameStatistic>.Instance.UpdateToServer();
            return true;
        }
    }

    /// <summary>
    /// Applies the same cost rule as Upgrade but with no side effects, plus a max-level check; a
    /// cost exactly equal to what is available returns true.
    /// </summary>
    public bool CheckCanUpgrade(AircraftKind kind)
    {
        if (aircraftsInfoNew[(int) kind].isMaxLevel())
        {
            return false;
        }
        var currentLevel = aircraftsInfoNew[(int) kind].GetLevel();
        var upgradeInfo = AircraftUpgradeInfoWrapper.GetGameUnitToUpgrade(currentLevel + 1);
        if (upgradeInfo.Item1 == GameUnit.Money)
        {
            if (upgradeInfo.Item2 > GameUnitWrapper.Instance.Money)
            {
                return false;
            }
        }
        else
        {
            var totalModule = (int)aircraftsInfoNew[(int) kind].moduleNumber + GameUnitWrapper.Instance.ModuleGoldenAircraft;
            if (upgradeInfo.Item2 > totalModule)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Adds modules, patches the server entry, refreshes slot upgrade hints in menu scenes, then
    /// reports the new module count.
    /// </summary>
    public void PlusModuleAircraft(AircraftKind kind, int amount)
    {
        aircraftsInfoNew[(int)kind].AddModule(amount);
        UpdateAircraftInfoServer((int) kind);
        CheckSlotNotification();
        OnModuleAircraftChanged?.Invoke(kind, (int)aircraftsInfoNew[(int)kind].moduleNumber);
    }

    //return the index of list of aircrafts that the player will use in the game
    public int[] GetAircraftIndexThatUsingInGame()
    {
        // Returns the stored array itself rather than a copy.
        return betaAircraftIndex;
    }

    //return the index of list of aircrafts that the player craft
    public AircraftKind[] GetAircraftIndexThatCraft()
    {
        return craftAircraftIndex;
    }

    /// <summary>
    /// Display order: aircraft held by slots first in slot order, then Bought ones by ascending
    /// level, then Unlocked, then Locked, the last two keeping rank order.
    /// </summary>
    public List<AircraftInfoNew> GetListAfterSort()
    {
        var listAfterSort = new List<AircraftInfoNew>(aircraftsInfoNew);
        var listOrdered = new List<AircraftInfoNew>();
        var slottedIndexes = new List<int>();
        //sort list to make aircraft in game is on the top of list
        listAfterSort = listAfterSort.OrderBy((x) =>
        {
            if(SkyGameKit.Fu.TH((int)x.id, 0, 2, 4, 5, 10, 12, 16, 18, 19, 21, 22, 24, 25)){
                return 0;
            }else{
                return 1;
            }
        
        }).ToList();
        // Orders by position in betaAircraftIndex, so in-game aircraft come first in that list's
        // order and every other aircraft gets the key betaAircraftIndex.Length and sorts after
        // them.
        listAfterSort = listAfterSort.OrderBy((x) => {
            for(int i = 0; i< betaAircraftIndex.Length;i++){
                if((int)x.id == betaAircraftIndex[i]){
                    return i;
                }
            }
            return betaAircraftIndex.Length;
        }).ToList();
        // Keeps only the first betaAircraftIndex.Length entries, the in-game aircraft; with 13 ids
        // and N kinds, N-13 are dropped. N below 13 would make RemoveRange throw.
        listAfterSort.RemoveRange(betaAircraftIndex.Length,listAfterSort.Count - betaAircraftIndex.Length);
        // OrderBy is stable, so aircraft of equal rank keep the in-game list order.
        listAfterSort = listAfterSort.OrderBy((x) => {
            return x.GetRank();
        }).ToList();
        // Slots holding an aircraft pull it to the front; a later slot holding an aircraft already
        // placed has it removed, so each aircraft is shown once.
        for (int i = 0; i < GameDataInfo.NUMBER_OF_SLOT; i++)
        {
            if (SlotHandler.Instance.GetSlot(i).aircraftHolding != null)
            {
                var index = (int) SlotHandler.Instance.GetSlot(i).aircraftHolding;
                if (!slottedIndexes.Contains(index))
                {
                    listOrdered.Add(aircraftsInfoNew[index]);
                    // Remove matches by reference, since the list holds the same objects as the
                    // array.
                    listAfterSort.Remove(aircraftsInfoNew[index]);
                    slottedIndexes.Add(index);
                }
                else
                {
                    SlotHandler.Instance.GetSlot(i).RemoveAircraft((AircraftKind)index);
                }
            }
        }

        var countSorted = listAfterSort.Count;
        var listBought = new List<AircraftInfoNew>();
        for (int i = 0; i < countSorted; i++)
        {
            if (listAfterSort[i].state == EquipmentState.Bought)
                listBought.Add(listAfterSort[i]);
        }

        // Bought aircraft sort by ascending level, e.g. levels 5, 2, 7 become 2, 5, 7.
        listBought.Sort((x,y)=> x.GetLevel()-y.GetLevel());
        listOrdered.AddRange(listBought);
        var listNotBought = listAfterSort.Except(listBought).ToList();
        var listUnlocks = new List<AircraftInfoNew>();
        var countNotBought = listNotBought.Count;
        for (int i = 0; i < countNotBought; i++)
        {
            if (listNotBought[i].state == EquipmentState.Unlocked)
                listUnlocks.Add(listNotBought[i]);
        }

        listOrdered.AddRange(listUnlocks);
        // Whatever is neither Bought nor Unlocked goes last.
        var listLocked = listNotBought.Except(listUnlocks).ToList();
        listOrdered.AddRange(listLocked);
        return listOrdered;
    }

    /// <summary>
    /// Rebuilds the full sorted list on each call; an id that is not found returns 0, the same as
    /// the first position.
    /// </summary>
    public int GetIndexOfAircraftOnListAfterSort(int id)
    {
        var index = 0;
        var sortedList = GetListAfterSort();
        for (int i = 0, len = sortedList.Count; i < len; i++)
        {
            if ((int)sortedList[i].id == id)
            {
                index = i;
                break;
            }
        }

        return index;
    }

    /// <summary>
    /// Loads data if needed, marks the aircraft bought, then patches its server entry; an aircraft
    /// with no entry in the server list is not added here.
    /// </summary>
    public void Buy(AircraftKind kind)
    {
        if (aircraftsInfoNew == null)
            InitData();
        aircraftsInfoNew[(int) kind].Buy();
        UpdateAircraftInfoServer((int) kind);
    }

    public void UpdateUnlockAircraftCondition(int userRank)
    {
        for (int i = 0; i < aircraftsInfoNew.Length; i++)
        {
        }
    }

    /// <summary>
    /// Slot upgrade hints are refreshed only when the active scene's name contains "Menu".
    /// </summary>
    private void CheckSlotNotification()
    {
        if (SceneManager.GetActiveScene().name.Contains("Menu"))
        {
            SlotHandler.Instance.CheckCanUpgrade();
        }
    }

    /// <summary>
    /// Pairs with the subscription in Start so a destroyed handler stops receiving promotions.
    /// </summary>
    void OnDestroy()
    {
        UserInfo.OnPilotPromoted -= OnPilotPromoted;
    }
}
