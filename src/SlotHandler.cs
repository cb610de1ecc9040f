using MoreMountains.Tools;

/// <summary>
/// Keeps the GameDataInfo.NUMBER_OF_SLOT battle slots, loaded on first use. Without a save, slot 0
/// starts open with the first aircraft (BoeingP26Peashooter) and the other slots start locked and
/// empty; each new slot is saved at once.
/// </summary>
public class SlotHandler : Singleton<SlotHandler>
{
    private SlotInfo[] slots;

    /// <summary>
    /// index runs from 0 to GameDataInfo.NUMBER_OF_SLOT - 1.
    /// </summary>
    public SlotInfo GetSlot(int index)
    {
        if (slots == null)
            InitData();
        return slots[index];
    }

    /// <summary>
    /// Slots open in order, so the open ones are 0 to this count - 1.
    /// </summary>
    public int GetNumberOfUnlockedSlot()
    {
        if (slots == null)
            InitData();
        var count = 0;
        for (int i = 0; i < slots.Length; i++)
        {
            if (slots[i].isUnlocked)
                count++;
        }
        return count;
    }

    /// <summary>
    /// Refreshes each open slot's upgrade hint: true when the aircraft, wingman or device it holds
    /// can be upgraded with what the player owns now.
    /// </summary>
    public void CheckCanUpgrade()
    {
        if (slots == null)
            InitData();
        for (int i = 0; i < slots.Length; i++)
        {
            var slot = slots[i];
            slot.isCanUpgrade = false;
            if (!slot.isUnlocked)
                continue;
            if (slot.aircraftHolding != null && Singleton<AircraftHandler>.Instance.CheckCanUpgrade(slot.aircraftHolding.Value))
                slot.isCanUpgrade = true;
            if (slot.wingmanHolding != null && Singleton<WingmanHandler>.Instance.CheckCanUpgrade(slot.wingmanHolding.Value))
                slot.isCanUpgrade = true;
            if (slot.deviceHolding != null && Singleton<DeviceHandler>.Instance.CheckCanUpgrade(slot.deviceHolding.Value))
                slot.isCanUpgrade = true;
        }
    }

    private void InitData()
    {
        slots = new SlotInfo[GameDataInfo.NUMBER_OF_SLOT];
        for (int i = 0; i < slots.Length; i++)
        {
            var key = string.Format(GameDataInfo.SLOT_INFO, i);
            if (SaveLoadHandler.Exist(key))
            {
                slots[i] = SaveLoadHandler.Load<SlotInfo>(key);
            }
            else
            {
                slots[i] = new SlotInfo(i);
                if (i == 0)
                {
                    slots[i].isUnlocked = true;
                    slots[i].aircraftHolding = AircraftKind.BoeingP26Peashooter;
                }
                slots[i].Save();
            }
        }
    }
}
