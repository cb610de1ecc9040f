using MoreMountains.Tools;

/// <summary>
/// The player's wallet: money, gems, energy and the three shared pools of golden modules. Each
/// amount is saved under its own GameDataInfo.GAME_UNIT_* key on every change and read back on
/// first use. A Minus* call that asks for more than is owned changes nothing and returns false.
/// </summary>
public class GameUnitWrapper : Singleton<GameUnitWrapper>
{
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

    #region MONEY
    public void AddMoney(int amount)
    {
        LoadData();
        money += amount;
        SaveLoadHandler.Save(GameDataInfo.GAME_UNIT_MONEY, money);
    }

    public bool MinusMoney(int amount)
    {
        LoadData();
        if (amount > money)
        {
            return false;
        }
        money -= amount;
        SaveLoadHandler.Save(GameDataInfo.GAME_UNIT_MONEY, money);
        return true;
    }
    #endregion

    #region GEM
    public void AddGem(int amount)
    {
        LoadData();
        gem += amount;
        SaveLoadHandler.Save(GameDataInfo.GAME_UNIT_GEM, gem);
    }

    public bool MinusGem(int amount)
    {
        LoadData();
        if (amount > gem)
        {
            return false;
        }
        gem -= amount;
        SaveLoadHandler.Save(GameDataInfo.GAME_UNIT_GEM, gem);
        return true;
    }
    #endregion

    #region ENERGY
    public void AddEnergy(int amount)
    {
        LoadData();
        energy += amount;
        SaveLoadHandler.Save(GameDataInfo.GAME_UNIT_ENERGY, energy);
    }

    public bool MinusEnergy(int amount)
    {
        LoadData();
        if (amount > energy)
        {
            return false;
        }
        energy -= amount;
        SaveLoadHandler.Save(GameDataInfo.GAME_UNIT_ENERGY, energy);
        return true;
    }
    #endregion

    #region MODULE GOLDEN
    public void AddModuleGoldenAircraft(int amount)
    {
        LoadData();
        moduleGoldenAircraft += amount;
        SaveLoadHandler.Save(GameDataInfo.GAME_UNIT_MODULE_GOLDEN_AIRCRAFT, moduleGoldenAircraft);
    }

    public bool MinusModuleGoldenAircraft(int amount)
    {
        LoadData();
        if (amount > moduleGoldenAircraft)
        {
            return false;
        }
        moduleGoldenAircraft -= amount;
        SaveLoadHandler.Save(GameDataInfo.GAME_UNIT_MODULE_GOLDEN_AIRCRAFT, moduleGoldenAircraft);
        return true;
    }

    public void AddModuleGoldenWingman(int amount)
    {
        LoadData();
        moduleGoldenWingman += amount;
        SaveLoadHandler.Save(GameDataInfo.GAME_UNIT_MODULE_GOLDEN_WINGMAN, moduleGoldenWingman);
    }

    public bool MinusModuleGoldenWingman(int amount)
    {
        LoadData();
        if (amount > moduleGoldenWingman)
        {
            return false;
        }
        moduleGoldenWingman -= amount;
        SaveLoadHandler.Save(GameDataInfo.GAME_UNIT_MODULE_GOLDEN_WINGMAN, moduleGoldenWingman);
        return true;
    }

    public void AddModuleGoldenDevice(int amount)
    {
        LoadData();
        moduleGoldenDevice += amount;
        SaveLoadHandler.Save(GameDataInfo.GAME_UNIT_MODULE_GOLDEN_DEVICE, moduleGoldenDevice);
    }

    public bool MinusModuleGoldenDevice(int amount)
    {
        LoadData();
        if (amount > moduleGoldenDevice)
        {
            return false;
        }
        moduleGoldenDevice -= amount;
        SaveLoadHandler.Save(GameDataInfo.GAME_UNIT_MODULE_GOLDEN_DEVICE, moduleGoldenDevice);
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
        isLoaded = true;
    }

    private int Load(string key, int defaultValue)
    {
        if (SaveLoadHandler.Exist(key))
        {
            return SaveLoadHandler.Load<int>(key);
        }
        return defaultValue;
    }
}
