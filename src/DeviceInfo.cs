/*
 * Builds one record per aircraft, wingman or device by copying its starting values from that
 * kind's init sheet, then tracks rank, sub-rank, modules, crafts and state as the player
 * progresses. EquipmentInfoNew holds the shared counters and state changes, and each subclass
 * supplies its sheet lookups, its level formula and a Save that hands the whole object to
 * SaveLoadHandler under a per-kind key. Upgrade, SetState, Buy, AddModule, MinusModule and
 * AddCraft save as they go, while SetRank, SetSubrank, SetModule and SetCraft only change memory.
 * DeviceInfo repeats the device logic on the EquipmentInfo base but saves under a different key.
 */
using System;
using UnityEngine;
using I2.Loc;

#region CHUNT
#region CLASS TRƯỚC GIA 4.0
/// <summary>
/// Device record on the EquipmentInfo base with the same sheet lookups and level rules as
/// DeviceInfoNew; its Save key is the bare enum member name, not the Device_{0} template, so the
/// two classes write separate entries for the same device.
/// </summary>
public class DeviceInfo : EquipmentInfo
{
    //ID
    public DeviceKind id;
    //đơn vị % 1%, 2%, 3%...
    public float unit;

    /// <summary>
    /// Copies starting values from this id's DeviceInfoInitSheet row, calling Get once per field;
    /// craftNumber always starts at 0 whatever the sheet holds.
    /// </summary>
    public DeviceInfo(int id)
    {
        this.id = (DeviceKind)id;
        this.name = DeviceInfoInitSheet.Get(id).name;
        this.description = DeviceInfoInitSheet.Get(id).description;
        this.rank = DeviceInfoInitSheet.Get(id).startRank;
        this.subRank = DeviceInfoInitSheet.Get(id).startSubrank;
        this.mission = DeviceInfoInitSheet.Get(id).missionID;
        // The sheet's integer is cast straight to EquipmentState, and a C# enum cast accepts a
        // number with no matching member without error, so the sheet's numbers must line up with
        // the enum's values.
        this.state = (EquipmentState)DeviceInfoInitSheet.Get(id).stateByInteger;
        this.moduleNumber = DeviceInfoInitSheet.Get(id).moduleNumber;
        this.userRankToUnlock = DeviceInfoInitSheet.Get(id).rankToUnlock;
        this.isCanBuy = DeviceInfoInitSheet.Get(id).canBuy;
        this.craftNumber = 0;
    }
    public int GetMoneyToBuy()
    {
        return DeviceInfoInitSheet.Get((int)id).moneyToBuy;
    }
    public int GetGemToBuy()
    {
        return DeviceInfoInitSheet.Get((int)id).gemToBuy;
    }
    public int GetCraftToCombine()
    {
        return DeviceInfoInitSheet.Get((int)id).craftsToCombine;
    }
    /// <summary>
    /// Raises a stored rank below the sheet's startRank up to it and keeps that value in memory
    /// without saving: with startRank 2 and a stored 0 it returns 2 and rank becomes 2. GetLevel
    /// reads the field directly, so it sees the raised value only after this has run.
    /// </summary>
    public override int GetRank()
    {
        if (this.rank < DeviceInfoInitSheet.Get((int)id).startRank)
        {
            this.rank = DeviceInfoInitSheet.Get((int)id).startRank;
        }
        return this.rank;
    }
    /// <summary>
    /// Flattens rank and sub-rank into one index starting at 0 for rank 1, sub-rank 0, with 4
    /// sub-ranks per rank: rank 3, subRank 2 gives (3 - 1) * 4 + 2 = 10.
    /// </summary>
    public int GetLevel()
    {
        return (this.rank - 1) * GameDataInfo.MAX_DEVICE_SUBRANK_PER_RANK + this.subRank;
    }
    /// <summary>
    /// Treats the device upgrade sheet's entry count as the number of levels, so with 40 entries
    /// any level of 39 or above counts as max.
    /// </summary>
    public bool isMaxLevel()
    {
        return GetLevel() >= GameUnitToUpgradeDeviceSheet.GetDictionary().Count - 1;
    }
    public override int GetUserRankToUnlock()
    {
        return DeviceInfoInitSheet.Get((int)id).rankToUnlock;
    }
    /// <summary>
    /// Parses the sheet's buildState text by enum member name with a case-sensitive Enum.Parse,
    /// which throws ArgumentException for text that names no member.
    /// </summary>
    public EquipmentBuildState GetBuildState()
    {
        return (EquipmentBuildState)System.Enum.Parse(typeof(EquipmentBuildState), DeviceInfoInitSheet.Get((int)id).buildState);
    }
    /// <summary>
    /// Same formula as GetLevel but with GetRankTry in place of the stored rank, keeping the item's
    /// real sub-rank.
    /// </summary>
    public int GetLevelTry()
    {
        return (GetRankTry() - 1) * GameDataInfo.MAX_DEVICE_SUBRANK_PER_RANK + this.subRank;
    }
    /// <summary>
    /// Advances one sub-rank and rolls over at 4: subRank 3 becomes 4, which resets to 0 and raises
    /// rank by one. No upper rank limit is checked here; isMaxLevel is the separate check.
    /// </summary>
    public override void Upgrade()
    {
        this.subRank++;
        if (this.subRank >= GameDataInfo.MAX_DEVICE_SUBRANK_PER_RANK)
        {
            this.rank++;
            this.subRank = 0;
        }
        Save();
    }
    /// <summary>
    /// Saves the whole object under the enum member name of id alone, with no prefix.
    /// </summary>
    public override void Save()
    {
        SaveLoadHandler.Save(id.ToString(), this);
    }
}
#endregion
#endregion

#region CHUNK GIA 4.0
/// <summary>
/// Shared state and counters for aircraft, wingman and device records. The base Save and Upgrade
/// are empty, so the saves that SetState, Buy, AddModule, MinusModule and AddCraft trigger only
/// write anything through a subclass override.
/// </summary>
public class EquipmentInfoNew
{
    public string name;
    public string description;
    /// <summary>
    /// ObscuredInt converts implicitly to and from int, which is how the +=, comparisons and int
    /// returns below work on these fields.
    /// </summary>
    protected CodeStage.AntiCheat.ObscuredTypes.ObscuredInt rank;                      //hạng hiện tại (ko bao giờ vượt quá hạng tối đa)
    protected CodeStage.AntiCheat.ObscuredTypes.ObscuredInt subRank;                   //cấp hiện tại (từ 0-3)

    public string mission;

    public EquipmentState state;

    //Module đang sở hữu
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt moduleNumber { get; protected set; }

    /// <summary>
    /// The setter is protected, like moduleNumber's, so outside code changes crafts only through
    /// AddCraft or SetCraft.
    /// </summary>
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt craftNumber { get; protected set; }

    //Cấp độ để được mở khoá
    protected int userRankToUnlock;

    //Được mua hay ko? ( trên chợ đen )
    public bool isCanBuy;

    /// <summary>
    /// Empty here; each subclass supplies its own sub-rank rollover and save.
    /// </summary>
    public virtual void Upgrade()
    {
    }

    /// <summary>
    /// Assigns and saves in one step with no transition rules, so any state can replace any other.
    /// </summary>
    public void SetState(EquipmentState state)
    {
        this.state = state;
        this.Save();
    }

    /// <summary>
    /// SetRank and SetSubrank neither save nor check ranges; call Save afterwards to keep the
    /// change.
    /// </summary>
    public virtual void SetRank(int rank)
    {
        this.rank = rank;
    }

    /// <summary>
    /// Subclasses override this to raise a rank below their sheet's startRank.
    /// </summary>
    public virtual int GetRank()
    {
        return this.rank;
    }

    public virtual void SetSubrank(int subRank)
    {
        this.subRank = subRank;
    }

    public virtual int GetSubrank()
    {
        return this.subRank;
    }

    /// <summary>
    /// Every subclass in this file overrides this to read rankToUnlock from its sheet, so the
    /// stored field is read only by a type that does not override it.
    /// </summary>
    public virtual int GetUserRankToUnlock()
    {
        return this.userRankToUnlock;
    }

    /// <summary>
    /// No price or current state is checked. SetState already saves, and Save then writes the same
    /// data again.
    /// </summary>
    public void Buy()
    {
        this.SetState(EquipmentState.Bought);
        Save();
    }

    //Kho heart-Module

    //+-Module
    public int AddModule(int amount)
    {
        // Adds with no range check and returns the new total, saved before returning: 3 held plus
        // 2 returns 5.
        this.moduleNumber += amount;
        Save();
        return this.moduleNumber;
    }
    /// <summary>
    /// Refuses and leaves the count unchanged when amount exceeds stock, while an amount equal to
    /// stock succeeds and leaves 0: with 5 held, removing 7 returns false and removing 5 returns
    /// true with 0 left.
    /// </summary>
    public bool MinusModule(int amount)
    {
        if (amount > this.moduleNumber)
        {
            return false;
        }
        else
        {
            this.moduleNumber -= amount;
            Save();
            return true;
        }
    }
    /// <summary>
    /// Overwrites without saving, unlike AddModule and MinusModule.
    /// </summary>
    public void SetModule(int amount)
    {
        this.moduleNumber = amount;
    }

    //+-Craft
    public int AddCraft(int amount)
    {
        this.craftNumber += amount;
        Save();
        return this.craftNumber;
    }
    /// <summary>
    /// Overwrites without saving, unlike AddCraft.
    /// </summary>
    public void SetCraft(int amount)
    {
        this.craftNumber = amount;
    }

    /// <summary>
    /// Only a Locked item can change here. It becomes Unlocked, saved through SetState, once the
    /// required rank is at most userRank: a requirement of 3 unlocks at user rank 3 but not at 2.
    /// It goes through the virtual GetUserRankToUnlock, so subclasses compare against their sheet
    /// value.
    /// </summary>
    public void CheckUnlock(int userRank)
    {
        if (this.state == EquipmentState.Locked)
        {
            if (GetUserRankToUnlock() <= userRank)
            {
                SetState(EquipmentState.Unlocked);
            }
        }
    }

    /// <summary>
    /// Fixed rank used for try-out levels.
    /// </summary>
    public int GetRankTry()
    {
        // The same constant 5 for every item, whatever its own rank.
        return GameDataInfo.RANK_OF_EQUIPMENT_TO_TRY;
    }

    public virtual void Save()
    {
    }
}

/// <summary>
/// Aircraft record: reads AircraftInfoInitSheet, uses 11 sub-ranks per rank and saves under the
/// Aircraft_{0} template.
/// </summary>
public class AircraftInfoNew : EquipmentInfoNew
{
    public AircraftKind id;

    /// <summary>
    /// Copies starting values from this id's sheet row as the device constructors do; craftNumber
    /// always starts at 0.
    /// </summary>
    public AircraftInfoNew(int id)
    {
        this.id = (AircraftKind)id;
        this.name = AircraftInfoInitSheet.Get(id).name;
        this.description = AircraftInfoInitSheet.Get(id).description;
        this.rank = AircraftInfoInitSheet.Get(id).startRank;
        this.subRank = AircraftInfoInitSheet.Get(id).startSubrank;
        this.mission = AircraftInfoInitSheet.Get(id).missionID;
        this.state = (EquipmentState)AircraftInfoInitSheet.Get(id).stateByInteger;
        this.moduleNumber = AircraftInfoInitSheet.Get(id).moduleNumber;
        this.userRankToUnlock = AircraftInfoInitSheet.Get(id).rankToUnlock;
        this.isCanBuy = AircraftInfoInitSheet.Get(id).canBuy;
        this.craftNumber = 0;
    }

    public int GetMoneyToBuy()
    {
        return AircraftInfoInitSheet.Get((int)id).moneyToBuy;
    }
    public int GetGemToBuy()
    {
        return AircraftInfoInitSheet.Get((int)id).gemToBuy;
    }
    public int GetCraftToCombine()
    {
        return AircraftInfoInitSheet.Get((int)id).craftsToCombine;
    }
    /// <summary>
    /// Raises a rank below the sheet's startRank in memory without saving, as the device version
    /// does.
    /// </summary>
    public override int GetRank()
    {
        if (this.rank < AircraftInfoInitSheet.Get((int)id).startRank)
        {
            this.rank = AircraftInfoInitSheet.Get((int)id).startRank;
        }
        return this.rank;
    }
    public EquipmentBuildState GetBuildState()
    {
        return (EquipmentBuildState)System.Enum.Parse(typeof(EquipmentBuildState), AircraftInfoInitSheet.Get((int)id).buildState);
    }
    public override int GetUserRankToUnlock()
    {
        return AircraftInfoInitSheet.Get((int)id).rankToUnlock;
    }

    /// <summary>
    /// With 11 sub-ranks per rank, rank 2 and subRank 4 give (2 - 1) * 11 + 4 = 15.
    /// </summary>
    public int GetLevel()
    {
        return (this.rank - 1) * GameDataInfo.MAX_AIRCRAFT_SUBRANK_PER_RANK + this.subRank;
    }

    /// <summary>
    /// The try-out rank 5 gives (5 - 1) * 11 = 44 plus the current sub-rank, so subRank 3 gives 47.
    /// </summary>
    public int GetLevelTry()
    {
        return (GetRankTry() - 1) * GameDataInfo.MAX_AIRCRAFT_SUBRANK_PER_RANK + this.subRank;
    }

    /// <summary>
    /// Max once the level reaches the aircraft upgrade sheet's entry count minus one.
    /// </summary>
    public bool isMaxLevel()
    {
        return GetLevel() >= GameUnitToUpgradeAircraftSheet.GetDictionary().Count - 1;
    }

    /// <summary>
    /// Rolls over at 11: subRank 10 becomes 11, which resets to 0 and raises rank by one, then
    /// saves.
    /// </summary>
    public override void Upgrade()
    {
        this.subRank++;
        if (this.subRank >= GameDataInfo.MAX_AIRCRAFT_SUBRANK_PER_RANK)
        {
            this.rank++;
            this.subRank = 0;
        }
        Save();
    }

    /// <summary>
    /// The enum id formats as its member name, so the key reads Aircraft_ followed by that name.
    /// </summary>
    public override void Save()
    {
        SaveLoadHandler.Save(string.Format(GameDataInfo.KEY_PRE_AIRCRAFT, id), this);
    }
}

/// <summary>
/// Wingman record: reads WingmanInfoInitSheet, uses 6 sub-ranks per rank and saves under the
/// Wingman_{0} template.
/// </summary>
public class WingmanInfoNew : EquipmentInfoNew
{
    public WingmanKind id;

    public WingmanInfoNew(int id)
    {
        this.id = (WingmanKind)id;
        this.name = WingmanInfoInitSheet.Get(id).name;
        this.description = WingmanInfoInitSheet.Get(id).description;
        this.rank = WingmanInfoInitSheet.Get(id).startRank;
        this.subRank = WingmanInfoInitSheet.Get(id).startSubrank;
        this.mission = WingmanInfoInitSheet.Get(id).missionID;
        this.state = (EquipmentState)WingmanInfoInitSheet.Get(id).stateByInteger;
        this.moduleNumber = WingmanInfoInitSheet.Get(id).moduleNumber;
        this.userRankToUnlock = WingmanInfoInitSheet.Get(id).rankToUnlock;
        this.isCanBuy = WingmanInfoInitSheet.Get(id).canBuy;
        this.craftNumber = 0;
    }

    public int GetMoneyToBuy()
    {
        return WingmanInfoInitSheet.Get((int)id).moneyToBuy;
    }
    public int GetGemToBuy()
    {
        return WingmanInfoInitSheet.Get((int)id).gemToBuy;
    }
    public int GetCraftToCombine()
    {
        return WingmanInfoInitSheet.Get((int)id).craftsToCombine;
    }
    public override int GetRank()
    {
        if (this.rank < WingmanInfoInitSheet.Get((int)id).startRank)
        {
            this.rank = WingmanInfoInitSheet.Get((int)id).startRank;
        }
        return this.rank;
    }
    /// <summary>
    /// With 6 sub-ranks per rank, rank 3 and subRank 5 give (3 - 1) * 6 + 5 = 17.
    /// </summary>
    public int GetLevel()
    {
        return (this.rank - 1) * GameDataInfo.MAX_WINGMAN_SUBRANK_PER_RANK + this.subRank;
    }
    /// <summary>
    /// The try-out rank 5, which equals MAX_WINGMAN_RANK, gives (5 - 1) * 6 = 24 plus the current
    /// sub-rank.
    /// </summary>
    public int GetLevelTry()
    {
        return (GetRankTry() - 1) * GameDataInfo.MAX_WINGMAN_SUBRANK_PER_RANK + this.subRank;
    }
    public EquipmentBuildState GetBuildState()
    {
        return (EquipmentBuildState)System.Enum.Parse(typeof(EquipmentBuildState), WingmanInfoInitSheet.Get((int)id).buildState);
    }

    public override int GetUserRankToUnlock()
    {
        return WingmanInfoInitSheet.Get((int)id).rankToUnlock;
    }
    public bool isMaxLevel()
    {
        return GetLevel() >= GameUnitToUpgradeWingmanSheet.GetDictionary().Count - 1;
    }
    /// <summary>
    /// Rolls over at 6: subRank 5 becomes 6, which resets to 0 and raises rank by one, then saves.
    /// </summary>
    public override void Upgrade()
    {
        this.subRank++;
        if (this.subRank >= GameDataInfo.MAX_WINGMAN_SUBRANK_PER_RANK)
        {
            this.rank++;
            this.subRank = 0;
        }
        Save();
    }
    /// <summary>
    /// Key reads Wingman_ followed by the enum member name of id.
    /// </summary>
    public override void Save()
    {
        SaveLoadHandler.Save(string.Format(GameDataInfo.KEY_PRE_WINGMAN, id), this);
    }
}

/// <summary>
/// Device record on EquipmentInfoNew, with the same sheet reads and 4-sub-rank formula as
/// DeviceInfo but saved under the Device_{0} template.
/// </summary>
public class DeviceInfoNew : EquipmentInfoNew
{
    //ID
    public DeviceKind id;

    public DeviceInfoNew(int id)
    {
        this.id = (DeviceKind)id;
        this.name = DeviceInfoInitSheet.Get(id).name;
        this.description = DeviceInfoInitSheet.Get(id).description;
        this.rank = DeviceInfoInitSheet.Get(id).startRank;
        this.subRank = DeviceInfoInitSheet.Get(id).startSubrank;
        this.mission = DeviceInfoInitSheet.Get(id).missionID;
        this.state = (EquipmentState)DeviceInfoInitSheet.Get(id).stateByInteger;
        this.moduleNumber = DeviceInfoInitSheet.Get(id).moduleNumber;
        this.userRankToUnlock = DeviceInfoInitSheet.Get(id).rankToUnlock;
        this.isCanBuy = DeviceInfoInitSheet.Get(id).canBuy;
        this.craftNumber = 0;
    }
    public int GetMoneyToBuy()
    {
        return DeviceInfoInitSheet.Get((int)id).moneyToBuy;
    }
    public int GetGemToBuy()
    {
        return DeviceInfoInitSheet.Get((int)id).gemToBuy;
    }
    public int GetCraftToCombine()
    {
        return DeviceInfoInitSheet.Get((int)id).craftsToCombine;
    }
    public override int GetRank()
    {
        if (this.rank < DeviceInfoInitSheet.Get((int)id).startRank)
        {
            this.rank = DeviceInfoInitSheet.Get((int)id).startRank;
        }
        return this.rank;
    }
    public int GetLevel()
    {
        return (this.rank - 1) * GameDataInfo.MAX_DEVICE_SUBRANK_PER_RANK + this.subRank;
    }
    public bool isMaxLevel()
    {
        return GetLevel() >= GameUnitToUpgradeDeviceSheet.GetDictionary().Count - 1;
    }
    public override int GetUserRankToUnlock()
    {
        return DeviceInfoInitSheet.Get((int)id).rankToUnlock;
    }
    public EquipmentBuildState GetBuildState()
    {
        return (EquipmentBuildState)System.Enum.Parse(typeof(EquipmentBuildState), DeviceInfoInitSheet.Get((int)id).buildState);
    }
    /// <summary>
    /// The try-out rank 5 gives (5 - 1) * 4 = 16 plus the current sub-rank, so subRank 2 gives 18.
    /// </summary>
    public int GetLevelTry()
    {
        return (GetRankTry() - 1) * GameDataInfo.MAX_DEVICE_SUBRANK_PER_RANK + this.subRank;
    }
    public override void Upgrade()
    {
        this.subRank++;
        if (this.subRank >= GameDataInfo.MAX_DEVICE_SUBRANK_PER_RANK)
        {
            this.rank++;
            this.subRank = 0;
        }
        Save();
    }

    /// <summary>
    /// Key reads Device_ followed by the enum member name of id, separate from the bare-name key
    /// that DeviceInfo writes.
    /// </summary>
    public override void Save()
    {
        SaveLoadHandler.Save(string.Format(GameDataInfo.KEY_PRE_DEVICE, id), this);
    }
}
#endregion
