/*
 * Keeps one save-backed WingmanInfoNew per WingmanKind and mirrors the kinds listed in
 * betaWingmanIndex into listWingmanInfoServer. InitData loads Wingman_ saves, migrates older
 * WingmanInfo saves, or creates defaults, then rebuilds the mirror. Upgrade, Buy and
 * PlusModuleWingman each change one entry and refresh its record. Upgrades spend money, or the
 * wingman's own modules topped up from a shared golden wingman pool, and they report through
 * static events. Upgrade, CheckCanUpgrade, PlusModuleWingman and GetListAfterSort index
 * wingmansNew directly, so InitData must have run before them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MoreMountains.Tools;
using SkyGameKit;
using UnityEngine;
using UnityEngine.SceneManagement;

public class WingmanHandler : Singleton<WingmanHandler>
{
    /// <summary>
    /// WingmanKind values used in game. Their order fixes the order of listWingmanInfoServer and
    /// the second sort key in GetListAfterSort.
    /// </summary>
    private int[] betaWingmanIndex = { 0, 1, 4, 8, 12, 14, 16, 17, 18, 19 };
    private WingmanInfo[] wingmans;
    /// <summary>
    /// Indexed by (int)WingmanKind and sized to the number of enum names, which relies on
    /// WingmanKind values running from 0 to n-1.
    /// </summary>
    private WingmanInfoNew[] wingmansNew;
    public List<EquipmentInfoServer> listWingmanInfoServer;
    private WingmanKind[] craftWingman = { WingmanKind.XFY1Pogo };

    /// <summary>
    /// Builds one record per listed wingman, in betaWingmanIndex order. Each read goes through
    /// GetWingmanInfo, so a null array triggers InitData.
    /// </summary>
    public void SetDataForServer()
    {
        listWingmanInfoServer = new List<EquipmentInfoServer>();
        for (var i = 0; i < GetWingmanIndexThatUsingInGame().Length; i++)
        {
            var infoServer = new EquipmentInfoServer();
            infoServer.id = (int) GetWingmanInfo((WingmanKind) GetWingmanIndexThatUsingInGame()[i]).id;
            infoServer.rank = GetWingmanInfo((WingmanKind) GetWingmanIndexThatUsingInGame()[i]).GetRank();
            infoServer.subRank = GetWingmanInfo((WingmanKind) GetWingmanIndexThatUsingInGame()[i]).GetSubrank();
            infoServer.moduleNumber = (int) GetWingmanInfo((WingmanKind) GetWingmanIndexThatUsingInGame()[i]).moduleNumber;
            infoServer.craftNumber = (int) GetWingmanInfo((WingmanKind) GetWingmanIndexThatUsingInGame()[i]).craftNumber;
            infoServer.state = GetWingmanInfo((WingmanKind) GetWingmanIndexThatUsingInGame()[i]).state.ToString();
            listWingmanInfoServer.Add(infoServer);
        }
    }

    /// <summary>
    /// Reads the values straight from kind, so the result does not depend on record order. Only the
    /// first matching record is updated, and an unlisted kind changes nothing.
    /// </summary>
    public void UpdateWingmanInfoServer(WingmanKind kind)
    {
        for (var i = 0; i < listWingmanInfoServer.Count; i++)
            if (listWingmanInfoServer[i].id == (int) kind)
            {
                listWingmanInfoServer[i].rank = GetWingmanInfo(kind).GetRank();
                listWingmanInfoServer[i].subRank = GetWingmanInfo(kind).GetSubrank();
                listWingmanInfoServer[i].moduleNumber = (int) GetWingmanInfo(kind).moduleNumber;
                listWingmanInfoServer[i].craftNumber = (int) GetWingmanInfo(kind).craftNumber;
                listWingmanInfoServer[i].state = GetWingmanInfo(kind).state.ToString();
                break;
            }
    }


    /// <summary>
    /// Loads only if no earlier GetWingmanInfo or Buy call has done so. The subscription is removed
    /// in OnDestroy.
    /// </summary>
    private void Start()
    {
        if (wingmansNew == null) InitData();

        UserInfo.OnPilotPromoted += OnPilotPromoted;
    }

    /// <summary>
    /// Rechecks unlocks for every wingman, then rebuilds the server list, since any state may have
    /// changed.
    /// </summary>
    private void OnPilotPromoted(int currentRank)
    {
        var n = wingmansNew.Length;
        for (var i = 0; i < n; i++) wingmansNew[i].CheckUnlock(currentRank);
        SetDataForServer();
    }

    /// <summary>
    /// Picks the data source by probing the keys for P47Thunderbolt. A Wingman_ key means the
    /// current format, a bare name means older WingmanInfo saves, and neither means a new player.
    /// </summary>
    private void InitData()
    {
        var numWingMan = Enum.GetNames(typeof(WingmanKind)).Length;

        // Assigned before the closing SetDataForServer, so the lazy check in GetWingmanInfo does
        // not recurse.
        wingmansNew = new WingmanInfoNew[numWingMan];

        if (!SaveLoadHandler.Exist(string.Format("Wingman_{0}", WingmanKind.P47Thunderbolt)))
        {
            if (!SaveLoadHandler.Exist(WingmanKind.P47Thunderbolt.ToString()))
            {
                // New player: each wingman is created with defaults, saved, and unlocked up to the
                // pilot's current rank.
                for (var i = 0; i < numWingMan; i++)
                {
                    var wingInfo = new WingmanInfoNew(i);
                    wingInfo.Save();
                    wingmansNew[i] = wingInfo;

                    wingmansNew[i].CheckUnlock(Singleton<UserInfoHandler>.Instance.UserInfo.pilotRank);
                }
            }
            else
            {
                // Migration: an old save that fails to load is replaced by a saved default, so
                // that one wingman loses its old progress rather than stopping the whole load.
                for (var i = 0; i < numWingMan; i++)
                {
                    WingmanInfo oldInfo;
                    if (SaveLoadHandler.Exist(((WingmanKind) i).ToString()))
                        try
                        {
                            oldInfo = SaveLoadHandler.Load<WingmanInfo>(((WingmanKind) i).ToString());
                        }
                        catch
                        {
                            oldInfo = new WingmanInfo(i);
                            oldInfo.Save();
                        }
                    else
                    {
                        oldInfo = new WingmanInfo(i);
                        oldInfo.Save();
                    }

                    // Copies rank, subrank, crafts, modules and state into the new format and
                    // saves it before the unlock check.
                    var newInfo = new WingmanInfoNew(i);
                    newInfo.SetRank(oldInfo.GetRank());
                    newInfo.SetSubrank(oldInfo.GetSubrank());
                    newInfo.SetCraft(oldInfo.craftNumber);
                    newInfo.SetModule(oldInfo.moduleNumber);
                    newInfo.SetState(oldInfo.state);
                    newInfo.Save();
                    wingmansNew[i] = newInfo;

                    wingmansNew[i].CheckUnlock(Singleton<UserInfoHandler>.Instance.UserInfo.pilotRank);
                }
            }
        }
        else
        {
            // Current format: missing Wingman_ keys get a saved default, and the others load as
            // stored.
            for (var i = 0; i < numWingMan; i++)
            {
                var key = string.Format("Wingman_{0}", (WingmanKind) i);
                WingmanInfoNew newInfo;
                if (SaveLoadHandler.Exist(key))
                {
                    newInfo = SaveLoadHandler.Load<WingmanInfoNew>(key);
                }
                else
                {
                    newInfo = new WingmanInfoNew(i);
                    newInfo.Save();
                }
                    

                wingmansNew[i] = newInfo;

                wingmansNew[i].CheckUnlock(Singleton<UserInfoHandler>.Instance.UserInfo.pilotRank);
            }
        }


        // Runs after every unlock check, so the mirror matches the final states.
        SetDataForServer();
    }

    /// <summary>
    /// Initialises lazily. An out-of-range kind throws on indexing.
    /// </summary>
    public WingmanInfoNew GetWingmanInfo(WingmanKind kind)
    {
        if (wingmansNew == null) InitData();
        return wingmansNew[(int) kind];
    }

    /// <summary>
    /// The empty starting handlers let these events be raised with no subscribers.
    /// </summary>
    public static event Action<WingmanKind> OnUpgradeSuccess = (a) => { };
    /// <summary>
    /// The int is how much of the given unit is missing.
    /// </summary>
    public static event Action<WingmanKind, GameUnit, int> OnUpgradeFail = (a, b, c) => { };

    public static event Action<WingmanKind, int> OnModuleChanged = (a, b) => { };

    /// <summary>
    /// The money path checks Money before calling MinusMoney and, unlike the device version, also
    /// raises OnModuleChanged. The module path lets golden wingman modules cover what the wingman's
    /// own modules lack.
    /// </summary>
    public bool Upgrade(WingmanKind kind)
    {
        var curLevel = wingmansNew[(int) kind].GetLevel();
        var upgradeInfo = WingmanUpgradeInfoWrapper.GetGameUnitToUpgrade(curLevel + 1);

        if (upgradeInfo.Item1 == GameUnit.Money)
        {
            var upgradeCost = upgradeInfo.Item2;
            var curMoney = Singleton<GameUnitWrapper>.Instance.Money;
            if (curMoney < upgradeCost)
            {
                // Example: a cost of 800 with 650 money reports a shortfall of 150.
                OnUpgradeFail(kind, GameUnit.Money, upgradeCost - curMoney);
                return false;
            }

            Singleton<GameUnitWrapper>.Instance.MinusMoney(upgradeCost);
            wingmansNew[(int) kind].Upgrade();
            UpdateWingmanInfoServer(kind);
            LogResourceManager.LogResource("sink", "upgrade", "upgrade_wingman", "gold", upgradeCost);
            PersistentSingleton<GameStatistic>.Instance.logForServer += "Gold -" + upgradeCost + "upgrade W";
            PersistentSingleton<GameStatistic>.Instance.UpdateToServer();
            OnUpgradeSuccess(kind);
            OnModuleChanged(kind, (int) wingmansNew[(int) kind].moduleNumber);

            Singleton<QuestHandlerRework>.Instance.DoTheQuest(QuestName.MoreGunsMoreFun, 1);
            return true;
        }

        // Example: 2 own modules plus 4 golden ones give 6 available, so a cost of 5 passes.
        var curModule = wingmansNew[(int) kind].moduleNumber + Singleton<GameUnitWrapper>.Instance.ModuleGoldenWingman;
        if (curModule < upgradeInfo.Item2)
        {
            OnUpgradeFail(kind, GameUnit.ModuleWingman, upgradeInfo.Item2 - curModule);
            return false;
        }

        // With 2 own modules and a cost of 5, both own modules are spent, 3 golden modules pay the
        // rest, and the wingman is left at 0.
        if (wingmansNew[(int) kind].moduleNumber < upgradeInfo.Item2)
        {
            PersistentSingleton<GameStatistic>.Instance.logForServer += "Module W " + kind + " -" +
                                                                        wingmansNew[(int) kind].moduleNumber +
                                                                        ", Golden Wingman -" +
                                                                        (upgradeInfo.Item2 -
                                                                         wingmansNew[(int) kind].moduleNumber) +
                                                                        " upgrade W";
            Singleton<GameUnitWrapper>.Instance.MinusModuleGoldenWingman(upgradeInfo.Item2 - wingmansNew[(int) kind].moduleNumber);
            wingmansNew[(int) kind].MinusModule((int) wingmansNew[(int) kind].moduleNumber);
        }
        else
        {
            // Own modules cover the whole cost, so the golden pool is untouched.
            wingmansNew[(int) kind].MinusModule(upgradeInfo.Item2);

            PersistentSingleton<GameStatistic>.Instance.logForServer +=
                "Module W " + kind + " -" + upgradeInfo.Item2 + " upgrade W";
        }

        wingmansNew[(int) kind].Upgrade();
        UpdateWingmanInfoServer(kind);
        PersistentSingleton<GameStatistic>.Instance.UpdateToServer();
        OnUpgradeSuccess(kind);
        // Raised after the deduction, so listeners get the remaining count.
        OnModuleChanged(kind, (int) wingmansNew[(int) kind].moduleNumber);

        Singleton<QuestHandlerRework>.Instance.DoTheQuest(QuestName.MoreGunsMoreFun, 1);
        return true;
    }

    /// <summary>
    /// Applies the same cost rule as Upgrade without spending. A wingman at max level always
    /// reports false.
    /// </summary>
    public bool CheckCanUpgrade(WingmanKind kind)
    {
        if (wingmansNew[(int) kind].isMaxLevel()) return false;

        var curLevel = wingmansNew[(int) kind].GetLevel();
        var upgradeInfo = WingmanUpgradeInfoWrapper.GetGameUnitToUpgrade(curLevel + 1);

        if (upgradeInfo.Item1 == GameUnit.Money)
        {
            var upgradeCost = upgradeInfo.Item2;
            var curMoney = Singleton<GameUnitWrapper>.Instance.Money;
            if (curMoney < upgradeCost) return false;
        }
        else
        {
            var curModule = wingmansNew[(int) kind].moduleNumber + Singleton<GameUnitWrapper>.Instance.ModuleGoldenWingman;
            if (curModule < upgradeInfo.Item2) return false;
        }

        return true;
    }


    /// <summary>
    /// Adds modules, refreshes the mirror record, and updates slot hints in menu scenes before
    /// announcing the new count.
    /// </summary>
    public void PlusModuleWingman(WingmanKind kind, int amount)
    {
        wingmansNew[(int) kind].AddModule(amount);
        UpdateWingmanInfoServer(kind);
        CheckSlotNotification();

        OnModuleChanged(kind, (int) wingmansNew[(int) kind].moduleNumber);
    }

    public int[] GetWingmanIndexThatUsingInGame()
    {
        // Returns the field itself, so a caller that edits the array edits the shared list.
        return betaWingmanIndex;
    }

    public WingmanKind[] GetCraftWingmanThatUsingInGame()
    {
        return craftWingman;
    }

    /// <summary>
    /// Orders the listed wingmen for display: equipped ones in slot order, then bought ones by
    /// ascending level, then unlocked ones, then the rest.
    /// </summary>
    public List<WingmanInfoNew> GetListAfterSort()
    {
        var list = new List<WingmanInfoNew>(wingmansNew);
        var listOrdered = new List<WingmanInfoNew>();
        // The first key is 0 or 1, from Fu.TH over the id and a fixed set of ids. The stable
        // OrderBy that follows keeps this order only among its own ties.
        list = list.OrderBy(x => { return Fu.TH((int) x.id, 0, 1, 4, 8, 12) ? 0 : 1; }).ToList();
        // Listed ids sort by their position in betaWingmanIndex, and the rest follow. This leaves
        // the listed wingmen in the first betaWingmanIndex.Length places, provided each listed id
        // occurs once.
        list = list.OrderBy(x =>
        {
            for (var i = 0; i < betaWingmanIndex.Length; i++)
                if ((int) x.id == betaWingmanIndex[i])
                    return i;
            return betaWingmanIndex.Length;
        }).ToList();
        // Removes every unlisted wingman. This throws if the array is shorter than
        // betaWingmanIndex.
        list.RemoveRange(betaWingmanIndex.Length, list.Count - betaWingmanIndex.Length);
        // A stable sort by rank, so equal ranks keep their betaWingmanIndex order.
        list = list.OrderBy(x => { return x.GetRank(); }).ToList();

        for (int i = 0; i < GameDataInfo.NUMBER_OF_SLOT; i++)
        {
            // An equipped wingman is placed first even if it is not listed, in which case Remove
            // finds nothing to drop.
            if (SlotHandler.Instance.GetSlot(i).wingmanHolding != null)
            {
                var id = (int)SlotHandler.Instance.GetSlot(i).wingmanHolding.Value;
                listOrdered.Add(wingmansNew[id]);
                list.Remove(wingmansNew[id]);
            }
        }
        var n = list.Count;
        var listBought = new List<WingmanInfoNew>();

        for (var i = 0; i < n; i++)
            if (list[i].state == EquipmentState.Bought)
                listBought.Add(list[i]);
        // List.Sort is unstable, so wingmen of equal level may swap places.
        listBought.Sort((x, y) => { return x.GetLevel() - y.GetLevel(); });
        listOrdered.AddRange(listBought);
        var listNotBought = list.Except(listBought).ToList();
        var listUnlocked = new List<WingmanInfoNew>();
        for (var i = 0; i < listNotBought.Count; i++)
            if (listNotBought[i].state == EquipmentState.Unlocked)
                listUnlocked.Add(listNotBought[i]);
        listOrdered.AddRange(listUnlocked);

        // Whatever is neither bought nor unlocked goes last, whatever its state.
        var listLocked = listNotBought.Except(listUnlocked).ToList();
        listOrdered.AddRange(listLocked);

        return listOrdered;
    }

    private void CheckSlotNotification()
    {
        // Only menu scenes refresh slot upgrade hints.
        if (SceneManager.GetActiveScene().name.Contains("Menu")) SlotHandler.Instance.CheckCanUpgrade();
    }

    /// <summary>
    /// Searches a freshly sorted list from the start. If the id is absent, it returns 0, which is
    /// indistinguishable from the first entry.
    /// </summary>
    public int GetIndexOfOnListAfterSort(int id)
    {
        var sortedList = GetListAfterSort();
        var n = sortedList.Count;
        var result = 0;
        for (var i = 0; i < n; i++)
            if ((int) sortedList[i].id == id)
            {
                result = i;
                break;
            }

        return result;
    }

    /// <summary>
    /// Initialises lazily if needed, then refreshes the mirrored record after the purchase.
    /// </summary>
    public void Buy(WingmanKind kind)
    {
        if (wingmansNew == null) InitData();

        wingmansNew[(int) kind].Buy();
        UpdateWingmanInfoServer(kind);
    }

    private void OnDestroy()
    {
        UserInfo.OnPilotPromoted -= OnPilotPromoted;
    }
}
