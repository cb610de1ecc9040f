using System;

/// <summary>
/// One of the four battle slots: whether it is open and the aircraft, wingman and device it holds
/// (null when empty). Saved under GameDataInfo.SLOT_INFO with its index.
/// </summary>
public class SlotInfo
{
    public int index;
    public bool isUnlocked;
    public AircraftKind? aircraftHolding;
    public WingmanKind? wingmanHolding;
    public DeviceKind? deviceHolding;

    /// <summary>
    /// Set by SlotHandler.CheckCanUpgrade when something this slot holds can be upgraded now. It is
    /// a hint for the menu and is not saved.
    /// </summary>
    [NonSerialized] public bool isCanUpgrade;

    public SlotInfo(int index)
    {
        this.index = index;
    }

    public void UnlockSlot()
    {
        isUnlocked = true;
        Save();
    }

    /// <summary>
    /// Empties the aircraft place if it holds this kind; any other aircraft stays.
    /// </summary>
    public void RemoveAircraft(AircraftKind kind)
    {
        if (aircraftHolding == kind)
        {
            aircraftHolding = null;
            Save();
        }
    }

    public void Save()
    {
        SaveLoadHandler.Save(string.Format(GameDataInfo.SLOT_INFO, index), this);
    }
}
