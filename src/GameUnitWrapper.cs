/*
 * Every getter and every Add or Minus call runs LoadData first, so all six balances are filled
 * from storage by whichever member is touched first, and a write can never replace stored amounts
 * with unread zeros. The public Add and Minus pairs differ only in the field and key they pass to
 * the shared Add and Minus helpers. Those helpers change the cached field by ref and then write
 * that one key.
 */
using MoreMountains.Tools;

/// <summary>
/// The player's wallet: money, gems, energy and the three shared pools of golden modules. Each
/// amount is saved under its own GameDataInfo.GAME_UNIT_* key on every change and read back on
/// first use. A Minus* call that asks for more than is owned changes nothing and returns false.
/// </summary>
public class GameUnitWrapper : Singleton<GameUnitWrapper>
{
    /// <summary>
    /// Stays false until LoadData has read all six fields. After that the cached fields are the
    /// only copy read from, and storage is only written.
    /// </summary>
    private bool isLoaded;
    private int money;
    private int gem;
    private int energy;
    private int moduleGoldenAircraft;
    private int moduleGoldenWingman;
    private int moduleGoldenDevice;

    #region GETTER
    public int Money
    {
        get
        {
            // Loading here means a read before any change still returns the stored amount rather
            // than the field's initial 0.
            LoadData();
            return money;
        }
    }

    public int Gem
    {
        get
        {
            LoadData();
            return gem;
        }
    }

    public int Energy
    {
        get
        {
            LoadData();
            return energy;
        }
    }

    public int ModuleGoldenAircraft
    {
        get
        {
            LoadData();
            return moduleGoldenAircraft;
        }
    }

    public int ModuleGoldenWingman
    {
        get
        {
            LoadData();
            return moduleGoldenWingman;
        }
    }

    public int ModuleGoldenDevice
    {
        get
        {
            LoadData();
            return moduleGoldenDevice;
        }
    }
    #endregion

    #region ADD AND MINUS
    public void AddMoney(int amount)
    {
        Add(ref money, GameDataInfo.GAME_UNIT_MONEY, amount);
    }

    public bool MinusMoney(int amount)
    {
        return Minus(ref money, GameDataInfo.GAME_UNIT_MONEY, amount);
    }

    public void AddGem(int amount)
    {
        Add(ref gem, GameDataInfo.GAME_UNIT_GEM, amount);
    }

    public bool MinusGem(int amount)
    {
        return Minus(ref gem, GameDataInfo.GAME_UNIT_GEM, amount);
    }

    public void AddEnergy(int amount)
    {
        Add(ref energy, GameDataInfo.GAME_UNIT_ENERGY, amount);
    }

    public bool MinusEnergy(int amount)
    {
        return Minus(ref energy, GameDataInfo.GAME_UNIT_ENERGY, amount);
    }

    public void AddModuleGoldenAircraft(int amount)
    {
        Add(ref moduleGoldenAircraft, GameDataInfo.GAME_UNIT_MODULE_GOLDEN_AIRCRAFT, amount);
    }

    public bool MinusModuleGoldenAircraft(int amount)
    {
        return Minus(ref moduleGoldenAircraft, GameDataInfo.GAME_UNIT_MODULE_GOLDEN_AIRCRAFT, amount);
    }

    public void AddModuleGoldenWingman(int amount)
    {
        Add(ref moduleGoldenWingman, GameDataInfo.GAME_UNIT_MODULE_GOLDEN_WINGMAN, amount);
    }

    public bool MinusModuleGoldenWingman(int amount)
    {
        return Minus(ref moduleGoldenWingman, GameDataInfo.GAME_UNIT_MODULE_GOLDEN_WINGMAN, amount);
    }

    public void AddModuleGoldenDevice(int amount)
    {
        Add(ref moduleGoldenDevice, GameDataInfo.GAME_UNIT_MODULE_GOLDEN_DEVICE, amount);
    }

    public bool MinusModuleGoldenDevice(int amount)
    {
        return Minus(ref moduleGoldenDevice, GameDataInfo.GAME_UNIT_MODULE_GOLDEN_DEVICE, amount);
    }

    /// <summary>
    /// balance is the caller's own field passed by ref, so the new amount lands in the cache and
    /// the same value is then written under key.
    /// </summary>
    private void Add(ref int balance, string key, int amount)
    {
        LoadData();
        balance += amount;
        SaveLoadHandler.Save(key, balance);
    }

    private bool Minus(ref int balance, string key, int amount)
    {
        LoadData();
        // Example: with 100 money, MinusMoney(150) returns false and changes neither the field nor
        // storage. MinusMoney(100) succeeds, leaves 0 and saves 0.
        if (amount > balance)
        {
            return false;
        }
        balance -= amount;
        SaveLoadHandler.Save(key, balance);
        return true;
    }
    #endregion

    /// <summary>
    /// Reads every amount once. A missing key counts as 0, except energy, which starts full at
    /// GameDataInfo.MAX_ENERGY_NATURAL_INCREASE.
    /// </summary>
    private void LoadData()
    {
        if (isLoaded)
        {
            return;
        }
        money = Load(GameDataInfo.GAME_UNIT_MONEY, 0);
        gem = Load(GameDataInfo.GAME_UNIT_GEM, 0);
        energy = Load(GameDataInfo.GAME_UNIT_ENERGY, GameDataInfo.MAX_ENERGY_NATURAL_INCREASE);
        moduleGoldenAircraft = Load(GameDataInfo.GAME_UNIT_MODULE_GOLDEN_AIRCRAFT, 0);
        moduleGoldenWingman = Load(GameDataInfo.GAME_UNIT_MODULE_GOLDEN_WINGMAN, 0);
        moduleGoldenDevice = Load(GameDataInfo.GAME_UNIT_MODULE_GOLDEN_DEVICE, 0);
        // The flag is set only after all six reads. If a read fails, it stays false and the next
        // call repeats the whole load.
        isLoaded = true;
    }

    private int Load(string key, int defaultValue)
    {
        // The Exist check is what lets a key never saved fall back to defaultValue instead of
        // being read as a stored int.
        if (SaveLoadHandler.Exist(key))
        {
            return SaveLoadHandler.Load<int>(key);
        }
        return defaultValue;
    }
}
