/// <summary>
/// One kind of boost: how many the player owns, its strength in percent, and whether one was
/// chosen for the next battle. Every change is saved at once under BoostWrapper.KEY_PRE_BOOST.
/// </summary>
public class BoostInfo
{
    public BoosterKind id;
    public int numberOfBoost;
    //percent added: 20 is 20%
    public int value;
    //chosen for the next battle
    public bool isUsing;

    public BoostInfo(BoosterKind id, int value)
    {
        this.id = id;
        this.value = value;
        this.numberOfBoost = 0;
        this.isUsing = false;
    }

    /// <summary>
    /// Takes one boost from the stock for the next battle. With none owned, or one already chosen,
    /// nothing changes and it returns false.
    /// </summary>
    public bool PrepareToPlay()
    {
        if (isUsing || numberOfBoost <= 0)
        {
            return false;
        }
        numberOfBoost--;
        isUsing = true;
        Save();
        return true;
    }

    public void AddBoostNumber(int amount)
    {
        numberOfBoost += amount;
        Save();
    }

    /// <summary>
    /// True while a boost is chosen for the battle and not yet used.
    /// </summary>
    public bool CheckUse()
    {
        return isUsing;
    }

    /// <summary>
    /// Marks the chosen boost as used up.
    /// </summary>
    public void ResetState()
    {
        if (!isUsing)
        {
            return;
        }
        isUsing = false;
        Save();
    }

    public void Save()
    {
        SaveLoadHandler.Save(string.Format(BoostWrapper.KEY_PRE_BOOST, id), this);
    }
}
