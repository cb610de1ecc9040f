using System;

/// <summary>
/// One module offer of the daily shop: a number of modules of one aircraft, wingman or device for
/// gold. It is saved with the day's lists, so a bought offer stays bought until the next day.
/// </summary>
[Serializable]
public class ItemModule
{
    public int NumberOfModule { get; private set; }
    public int GoldToBuy { get; private set; }
    public bool IsBought { get; private set; }

    public ItemModule(int numberOfModule, int goldToBuy)
    {
        NumberOfModule = numberOfModule;
        GoldToBuy = goldToBuy;
    }

    public void BoughtThisItem()
    {
        IsBought = true;
    }
}
