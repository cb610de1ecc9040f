/*
 * Keeps one save-backed DeviceInfoNew per DeviceKind and mirrors the kinds listed in
 * betaDeviceIndex into listDeviceInfoServer as EquipmentInfoServer records. InitData fills
 * devicesInfoNew in one of three ways: it loads Device_ saves, converts older DeviceInfo saves, or
 * starts from defaults. It then rebuilds the mirror. Upgrade, Buy and PlusModule each change one
 * entry and refresh that entry's record, and upgrades report their result through static events.
 * Upgrade, CheckCanUpgrade, PlusModule and GetListAfterSort index devicesInfoNew directly, so
 * InitData must have run before them, through Start, GetDeviceInfo or Buy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MoreMountains.Tools;
using SkyGameKit;
using UnityEngine;
using UnityEngine.SceneManagement;

public class DeviceHandler : Singleton<DeviceHandler>
{
    /// <summary>
    /// DeviceKind values used in game. Their order fixes the order of listDeviceInfoServer and the
    /// key of the second sort in GetListAfterSort.
    /// </summary>
    private int[] betaDeviceIndex = { 0, 2, 5, 7, 8, 9, 10, 11, 12 };
    private DeviceInfo[] devicesInfo;

    /// <summary>
    /// Indexed by (int)DeviceKind and sized to the number of enum names, which relies on DeviceKind
    /// values running from 0 to n-1 without gaps.
    /// </summary>
    private DeviceInfoNew[] devicesInfoNew;
    /// <summary>
    /// After SetDataForServer, entry i describes the device betaDeviceIndex[i].
    /// </summary>
    public List<EquipmentInfoServer> listDeviceInfoServer;
    private DeviceKind[] craftDevice = { DeviceKind.Doppelganger };

    public DeviceHandler()
    {
    }

    /// <summary>
    /// Builds a fresh record for each listed device. Each value is read through GetDeviceInfo,
    /// which also runs InitData if the array is still null. State is stored as the enum's name
    /// string.
    /// </summary>
    public void SetDataForServer()
    {
        listDeviceInfoServer = new List<EquipmentInfoServer>();
        for (var i = 0; i < GetDeviceIndexThatUsingInGame().Length; i++)
        {
            var infoServer = new EquipmentInfoServer();
            infoServer.id = (int) GetDeviceInfo((DeviceKind) GetDeviceIndexThatUsingInGame()[i]).id;
            infoServer.rank = GetDeviceInfo((DeviceKind) GetDeviceIndexThatUsingInGame()[i]).GetRank();
            infoServer.subRank = GetDeviceInfo((DeviceKind) GetDeviceIndexThatUsingInGame()[i]).GetSubrank();
            infoServer.moduleNumber = (int) GetDeviceInfo((DeviceKind) GetDeviceIndexThatUsingInGame()[i]).moduleNumber;
            infoServer.craftNumber = (int) GetDeviceInfo((DeviceKind) GetDeviceIndexThatUsingInGame()[i]).craftNumber;
            infoServer.state = GetDeviceInfo((DeviceKind) GetDeviceIndexThatUsingInGame()[i]).state.ToString();
            listDeviceInfoServer.Add(infoServer);
        }
    }

    /// <summary>
    /// Finds the record whose id matches kind and copies its values again. Records are built in
    /// betaDeviceIndex order, so GetDeviceIndexThatUsingInGame()[i] is the same kind as the matched
    /// record. A kind that is not listed has no record and is skipped. SetDataForServer must have
    /// created the list before this runs.
    /// </summary>
    private void UpdateDeviceInfoServer(DeviceKind kind)
    {
        for (var i = 0; i < listDeviceInfoServer.Count; i++)
            if (listDeviceInfoServer[i].id == (int) kind)
            {
                listDeviceInfoServer[i].rank = GetDeviceInfo((DeviceKind) GetDeviceIndexThatUsingInGame()[i]).GetRank();
                listDeviceInfoServer[i].subRank =
                    GetDeviceInfo((DeviceKind) GetDeviceIndexThatUsingInGame()[i]).GetSubrank();
                listDeviceInfoServer[i].moduleNumber =
                    (int) GetDeviceInfo((DeviceKind) GetDeviceIndexThatUsingInGame()[i]).moduleNumber;
                listDeviceInfoServer[i].craftNumber =
                    (int) GetDeviceInfo((DeviceKind) GetDeviceIndexThatUsingInGame()[i]).craftNumber;
                listDeviceInfoServer[i].state = GetDeviceInfo((DeviceKind) GetDeviceIndexThatUsingInGame()[i])
                    .state.ToString();
                break;
            }
    }

    /// <summary>
    /// Loads only if an earlier GetDeviceInfo or Buy call has not already done so, then subscribes
    /// to promotions. OnDestroy removes the subscription.
    /// </summary>
    private void Start()
    {
        if (devicesInfoNew == null) InitData();
        UserInfo.OnPilotPromoted += OnPilotPromoted;
    }

    /// <summary>
    /// Rechecks every device against the new rank, then rebuilds the whole server list, because
    /// several states may have changed.
    /// </summary>
    private void OnPilotPromoted(int currentRank)
    {
        var n = devicesInfoNew.Length;
        for (var i = 0; i < n; i++) devicesInfoNew[i].CheckUnlock(currentRank);
        SetDataForServer();
    }

    /// <summary>
    /// Picks the data source by probing the keys for B52. A Device_B52 save means the current
    /// format, a bare B52 save means older DeviceInfo saves to migrate, and neither means a new
    /// player.
    /// </summary>
    private void InitData()
    {
        var numDevices = Enum.GetNames(typeof(DeviceKind)).Length;

        // The array is assigned before SetDataForServer runs at the end, so the null check in
        // GetDeviceInfo does not re-enter InitData.
        devicesInfoNew = new DeviceInfoNew[numDevices];

        if (!SaveLoadHandler.Exist(string.Format("Device_{0}", DeviceKind.B52)))
        {
            if (!SaveLoadHandler.Exist(DeviceKind.B52.ToString()))
            {
                // New player: each device starts from its defaults, is saved at once and is
                // unlocked up to the current pilot rank.
                for (var i = 0; i < numDevices; i++)
                {
                    var devInfo = new DeviceInfoNew(i);
                    devInfo.Save();
                    devicesInfoNew[i] = devInfo;

                    devicesInfoNew[i].CheckUnlock(Singleton<UserInfoHandler>.Instance.UserInfo.pilotRank);
                }
            }
            else
            {
                // Migration: each kind's old save, or a saved default when it is missing, is
                // copied field by field into a DeviceInfoNew and saved in the new format.
                for (var i = 0; i < numDevices; i++)
                {
                    DeviceInfo oldInfo;
                    if (SaveLoadHandler.Exist(((DeviceKind) i).ToString()))
                    {
                        oldInfo = SaveLoadHandler.Load<DeviceInfo>(((DeviceKind) i).ToString());
                    }
                    else
                    {
                        oldInfo = new DeviceInfo(i);
                        oldInfo.Save();
                    }

                    var newInfo = new DeviceInfoNew(i);
                    newInfo.SetRank(oldInfo.GetRank());
                    newInfo.SetSubrank(oldInfo.GetSubrank());
                    newInfo.SetState(oldInfo.state);
                    newInfo.SetModule(oldInfo.moduleNumber);
                    newInfo.SetCraft(oldInfo.craftNumber);
                    newInfo.Save();
                    devicesInfoNew[i] = newInfo;

                    devicesInfoNew[i].CheckUnlock(Singleton<UserInfoHandler>.Instance.UserInfo.pilotRank);
                }
            }
        }
        else
        {
            // Current format: kinds without a Device_ key get a saved default, and the rest load
            // as stored.
            for (var i = 0; i < numDevices; i++)
            {
                var saveKey = string.Format("Device_{0}", (DeviceKind) i);

                DeviceInfoNew newInfo;
                if (SaveLoadHandler.Exist(saveKey))
                {
                    newInfo = SaveLoadHandler.Load<DeviceInfoNew>(saveKey);
                }
                else
                {
                    newInfo = new DeviceInfoNew(i);
                    newInfo.Save();
                }

                devicesInfoNew[i] = newInfo;

                devicesInfoNew[i].CheckUnlock(Singleton<UserInfoHandler>.Instance.UserInfo.pilotRank);
            }
        }


        // Runs last so the server list reflects the unlocks just applied.
        SetDataForServer();
    }

    /// <summary>
    /// Initialises lazily on the first call. kind must lie within the array, or the indexing
    /// throws.
    /// </summary>
    public DeviceInfoNew GetDeviceInfo(DeviceKind kind)
    {
        if (devicesInfoNew == null) InitData();
        return devicesInfoNew[(int) kind];
    }

    /// <summary>
    /// The price comes from the entry for the next level. With money, a false result from
    /// MinusMoney aborts with the shortfall. With modules, the device's own modules plus the shared
    /// golden pool must cover the cost. Only the module path raises OnModuleChanged.
    /// </summary>
    public bool Upgrade(DeviceKind kind)
    {
        var curLevel = devicesInfoNew[(int) kind].GetLevel();
        var upgradeInfo = DeviceUpgradeInfoWrapper.GetGameUnitToUpgrade(curLevel + 1);

        if (upgradeInfo.kind == GameUnit.Money)
        {
            var upgradeCost = upgradeInfo.value;
            if (!Singleton<GameUnitWrapper>.Instance.MinusMoney(upgradeCost))
            {
                // Example: a cost of 500 with 320 money reports a shortfall of 180.
                OnUpgradedFail(kind, GameUnit.Money, upgradeCost - Singleton<GameUnitWrapper>.Instance.Money);
                return false;
            }

            devicesInfoNew[(int) kind].Upgrade();
            UpdateDeviceInfoServer(kind);
            LogResourceManager.LogResource("sink", "upgrade", "upgrade_device", "gold", upgradeCost);

            PersistentSingleton<GameStatistic>.Instance.logForServer +=
                "Module D " + kind + " -" + upgradeCost + " upgrade D";
            PersistentSingleton<GameStatistic>.Instance.UpdateToServer();
            OnUpgradedSuccess(kind);

            Singleton<QuestHandlerRework>.Instance.DoTheQuest(QuestName.EngineeringSideJob, 1);
            return true;
        }

        // Example: 3 own modules plus 5 golden ones give 8 available, which covers a cost of 6.
        var curModule = devicesInfoNew[(int) kind].moduleNumber + Singleton<GameUnitWrapper>.Instance.ModuleGoldenDevice;
        if (curModule < upgradeInfo.value)
        {
            OnUpgradedFail(kind, GameUnit.ModuleDevice, upgradeInfo.value - curModule);
            return false;
        }

        // Own modules fall short, so all of them are spent and golden modules pay the rest. With 3
        // own modules and a cost of 6, 3 golden modules are used and the device is left at 0.
        if (devicesInfoNew[(int) kind].moduleNumber < upgradeInfo.value)
        {
            PersistentSingleton<GameStatistic>.Instance.logForServer += "Module D " + kind + " -" + devicesInfoNew[(int) kind].moduleNumber +
                                                                        ", Golden Device -" +
                                                                        (upgradeInfo.value -
                                                                         devicesInfoNew[(int) kind].moduleNumber) +
                                                                        " upgrade D";
            Singleton<GameUnitWrapper>.Instance.MinusModuleGoldenDevice(upgradeInfo.value - devicesInfoNew[(int) kind].moduleNumber);
            devicesInfoNew[(int) kind].MinusModule((int) devicesInfoNew[(int) kind].moduleNumber);
        }
        else
        {
            // Own modules cover the cost, so the golden pool is left untouched.
            devicesInfoNew[(int) kind].MinusModule(upgradeInfo.value);
            PersistentSingleton<GameStatistic>.Instance.logForServer +=
                "Module D " + kind + " -" + upgradeInfo.value + " upgrade D";
        }

        devicesInfoNew[(int) kind].Upgrade();
        UpdateDeviceInfoServer(kind);
        OnUpgradedSuccess(kind);
        // Fires after the deduction, so listeners receive the remaining module count.
        OnModuleChanged(kind, (int) devicesInfoNew[(int) kind].moduleNumber);

        Singleton<QuestHandlerRework>.Instance.DoTheQuest(QuestName.EngineeringSideJob, 1);

        PersistentSingleton<GameStatistic>.Instance.UpdateToServer();
        return true;
    }

    /// <summary>
    /// Applies the same cost rule as Upgrade but spends nothing. A device at max level reports
    /// false.
    /// </summary>
    public bool CheckCanUpgrade(DeviceKind kind)
    {
        if (devicesInfoNew[(int) kind].isMaxLevel()) return false;

        var curLevel = devicesInfoNew[(int) kind].GetLevel();
        var upgradeInfo = DeviceUpgradeInfoWrapper.GetGameUnitToUpgrade(curLevel + 1);

        if (upgradeInfo.kind == GameUnit.Money)
        {
            var upgradeCost = upgradeInfo.value;
            var curMoney = Singleton<GameUnitWrapper>.Instance.Money;
            if (curMoney < upgradeCost) return false;
        }
        else
        {
            var curModule = devicesInfoNew[(int) kind].moduleNumber + Singleton<GameUnitWrapper>.Instance.ModuleGoldenDevice;
            if (curModule < upgradeInfo.value) return false;
        }

        return true;
    }

    /// <summary>
    /// Returns the field itself, so a caller that changes the array changes the shared list.
    /// </summary>
    public int[] GetDeviceIndexThatUsingInGame()
    {
        return betaDeviceIndex;
    }

    public DeviceKind[] GetCraftDeviceThatUsingInGame()
    {
        return craftDevice;
    }


    /// <summary>
    /// Returns the listed devices in display order: equipped devices in slot order, then bought
    /// ones by ascending level, then unlocked ones, then the rest.
    /// </summary>
    public List<DeviceInfoNew> GetListAfterSort()
    {
        var list = new List<DeviceInfoNew>(devicesInfoNew);
        var listOrdered = new List<DeviceInfoNew>();
        // The first key is 0 or 1, taken from Fu.TH over the id and a fixed set of ids. LINQ
        // OrderBy is stable, so this order only survives among ties on the next key.
        list = list.OrderBy(x => { return Fu.TH((int) x.id, 0, 2, 5, 7, 8, 9) ? 0 : 1; }).ToList();
        // Puts listed ids in their betaDeviceIndex position and all other ids after them. As a
        // result, the first betaDeviceIndex.Length entries are the listed devices, provided each
        // listed id occurs once.
        list = list.OrderBy(x =>
        {
            for (var i = 0; i < betaDeviceIndex.Length; i++)
                if ((int) x.id == betaDeviceIndex[i])
                    return i;
            return betaDeviceIndex.Length;
        }).ToList();
        // Drops every unlisted device. RemoveRange throws if there are fewer devices than listed
        // indexes.
        list.RemoveRange(betaDeviceIndex.Length, list.Count - betaDeviceIndex.Length);
        // A stable sort by rank, so equal ranks keep their betaDeviceIndex order.
        list = list.OrderBy(x => { return x.GetRank(); }).ToList();

        for (int i = 0; i < GameDataInfo.NUMBER_OF_SLOT; i++)
        {
            // An equipped device goes to the front even when it is not listed, in which case
            // Remove simply finds nothing.
            if (SlotHandler.Instance.GetSlot(i).deviceHolding != null)
            {
                var id = (int)SlotHandler.Instance.GetSlot(i).deviceHolding.Value;
                listOrdered.Add(devicesInfoNew[id]);
                list.Remove(devicesInfoNew[id]);
            }
        }
        var n = list.Count;
        var listBought = new List<DeviceInfoNew>();

        for (var i = 0; i < n; i++)
            if (list[i].state == EquipmentState.Bought)
                listBought.Add(list[i]);
        // List.Sort is not stable, so bought devices of equal level may change places.
        listBought.Sort((x, y) => { return x.GetLevel() - y.GetLevel(); });
        listOrdered.AddRange(listBought);
        var listNotBought = list.Except(listBought).ToList();
        var listUnlocked = new List<DeviceInfoNew>();
        for (var i = 0; i < listNotBought.Count; i++) 
            if (listNotBought[i].state == EquipmentState.Unlocked)
                listUnlocked.Add(listNotBought[i]);
        listOrdered.AddRange(listUnlocked);

        // Everything neither bought nor unlocked comes last, whatever its state.
        var listLocked = listNotBought.Except(listUnlocked).ToList();
        listOrdered.AddRange(listLocked);

        return listOrdered;
    }

    /// <summary>
    /// Searches a freshly sorted list from the start. An id that is not found returns 0, the same
    /// as the first entry.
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
    /// Initialises lazily like GetDeviceInfo, then refreshes the mirrored record.
    /// </summary>
    public void Buy(DeviceKind kind)
    {
        if (devicesInfoNew == null) InitData();

        devicesInfoNew[(int) kind].Buy();
        UpdateDeviceInfoServer(kind);
    }

    /// <summary>
    /// Starting each event with an empty handler lets it be invoked without a null check, even with
    /// no subscribers.
    /// </summary>
    public static event Action<DeviceKind> OnUpgradedSuccess = (a) => { };
    /// <summary>
    /// The int is the shortfall in the unit that was lacking.
    /// </summary>
    public static event Action<DeviceKind, GameUnit, int> OnUpgradedFail = (a, b, c) => { };

    public static event Action<DeviceKind, int> OnModuleChanged = (a, b) => { };

    /// <summary>
    /// Adds the modules and refreshes the mirror record. It then updates slot upgrade hints before
    /// listeners hear the new count.
    /// </summary>
    public void PlusModule(DeviceKind kind, int amount)
    {
        devicesInfoNew[(int) kind].AddModule(amount);
        UpdateDeviceInfoServer(kind);
        CheckSlotNotification();

        OnModuleChanged(kind, (int) devicesInfoNew[(int) kind].moduleNumber);
    }

    /// <summary>
    /// Acts only in scenes whose name contains Menu.
    /// </summary>
    private void CheckSlotNotification()
    {
        if (SceneManager.GetActiveScene().name.Contains("Menu")) SlotHandler.Instance.CheckCanUpgrade();
    }

    private void OnDestroy()
    {
        UserInfo.OnPilotPromoted -= OnPilotPromoted;
    }
}
