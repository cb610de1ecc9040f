/*
 * Turns reward amounts into a list of (GameUnit, payload) tuples and applies single rewards to the
 * game's handler singletons. The two GetListReward overloads differ in how module and booster
 * rewards arrive. Dictionaries give one tuple per entry with a KeyValuePair payload, while single
 * Tuples give at most one item whose payload is the Tuple itself. Currency payloads are boxed
 * ints. ClaimReward takes an already unpacked kind index and amount, routes them by GameUnit, and
 * logs Money and Gem through LogResourceManager.
 */
using System.Collections.Generic;
using MoreMountains.Tools;

public class RewardConverter
{
    /// <summary>
    /// The output order is money, gem, honor and energy, then the aircraft, wingman, device and
    /// booster entries. Currencies at zero or below and null dictionaries are left out, but
    /// dictionary entries are added whatever their count. Example: money 0, gem 5 and
    /// moduleAircraft {X: 2} give [(Gem, 5), (ModuleAircraft, X→2)].
    /// </summary>
    public static List<System.Tuple<GameUnit, object>> GetListReward(int money, int gem, int honorPoint, int energy, Dictionary<AircraftKind, int> moduleAircraft, Dictionary<WingmanKind, int> moduleWingman, Dictionary<DeviceKind, int> moduleDevice, Dictionary<BoosterKind, int> boost)
    {
        List<System.Tuple<GameUnit, object>> list = new List<System.Tuple<GameUnit, object>>();
        if (money > 0)
        {
            System.Tuple<GameUnit, object> item = new System.Tuple<GameUnit, object>(GameUnit.Money, money);
            list.Add(item);
        }
        if (gem > 0)
        {
            System.Tuple<GameUnit, object> item = new System.Tuple<GameUnit, object>(GameUnit.Gem, gem);
            list.Add(item);
        }
        if (honorPoint > 0)
        {
            System.Tuple<GameUnit, object> item = new System.Tuple<GameUnit, object>(GameUnit.HonorPoint, honorPoint);
            list.Add(item);
        }
        if (energy > 0)
        {
            System.Tuple<GameUnit, object> item = new System.Tuple<GameUnit, object>(GameUnit.Energy, energy);
            list.Add(item);
        }
        if (moduleAircraft != null)
        {
            foreach (KeyValuePair<AircraftKind, int> entry in moduleAircraft)
            {
                // The payload is a boxed KeyValuePair<AircraftKind, int>, so readers must unbox
                // that exact type to get the kind and count. The same holds for the wingman,
                // device and booster loops.
                System.Tuple<GameUnit, object> item = new System.Tuple<GameUnit, object>(GameUnit.ModuleAircraft, entry);
                list.Add(item);
            }
        }
        if (moduleWingman != null)
        {
            foreach (KeyValuePair<WingmanKind, int> entry in moduleWingman)
            {
                System.Tuple<GameUnit, object> item = new System.Tuple<GameUnit, object>(GameUnit.ModuleWingman, entry);
                list.Add(item);
            }
        }
        if (moduleDevice != null)
        {
            foreach (KeyValuePair<DeviceKind, int> entry in moduleDevice)
            {
                System.Tuple<GameUnit, object> item = new System.Tuple<GameUnit, object>(GameUnit.ModuleDevice, entry);
                list.Add(item);
            }
        }
        if (boost != null)
        {
            foreach (KeyValuePair<BoosterKind, int> entry in boost)
            {
                System.Tuple<GameUnit, object> item = new System.Tuple<GameUnit, object>(GameUnit.Boost, entry);
                list.Add(item);
            }
        }
        return list;
    }

    /// <summary>
    /// Each module or booster Tuple is included only when it is non-null and its count Item2 is
    /// above zero, and the Tuple itself becomes the payload. A reader of a ModuleAircraft item
    /// therefore gets a Tuple&lt;AircraftKind, int&gt; from this overload but a KeyValuePair from
    /// the other one.
    /// </summary>
    public static List<System.Tuple<GameUnit, object>> GetListReward(int MoneyReward, int GemReward, int HonorReward, int EnergyReward, System.Tuple<AircraftKind, int> ModuleAircraftReward, System.Tuple<WingmanKind, int> ModuleWingmanReward, System.Tuple<DeviceKind, int> ModuleDeviceReward, System.Tuple<BoosterKind, int> Boost)
    {
        List<System.Tuple<GameUnit, object>> list = new List<System.Tuple<GameUnit, object>>();
        if (MoneyReward > 0)
        {
            System.Tuple<GameUnit, object> item = new System.Tuple<GameUnit, object>(GameUnit.Money, MoneyReward);
            list.Add(item);
        }
        if (GemReward > 0)
        {
            System.Tuple<GameUnit, object> item = new System.Tuple<GameUnit, object>(GameUnit.Gem, GemReward);
            list.Add(item);
        }
        if (HonorReward > 0)
        {
            System.Tuple<GameUnit, object> item = new System.Tuple<GameUnit, object>(GameUnit.HonorPoint, HonorReward);
            list.Add(item);
        }
        if (EnergyReward > 0)
        {
            System.Tuple<GameUnit, object> item = new System.Tuple<GameUnit, object>(GameUnit.Energy, EnergyReward);
            list.Add(item);
        }
        if (ModuleAircraftReward != null && ModuleAircraftReward.Item2 > 0)
        {
            System.Tuple<GameUnit, object> item = new System.Tuple<GameUnit, object>(GameUnit.ModuleAircraft, ModuleAircraftReward);
            list.Add(item);
        }
        if (ModuleWingmanReward != null && ModuleWingmanReward.Item2 > 0)
        {
            System.Tuple<GameUnit, object> item = new System.Tuple<GameUnit, object>(GameUnit.ModuleWingman, ModuleWingmanReward);
            list.Add(item);
        }
        if (ModuleDeviceReward != null && ModuleDeviceReward.Item2 > 0)
        {
            System.Tuple<GameUnit, object> item = new System.Tuple<GameUnit, object>(GameUnit.ModuleDevice, ModuleDeviceReward);
            list.Add(item);
        }
        if (Boost != null && Boost.Item2 > 0)
        {
            System.Tuple<GameUnit, object> item = new System.Tuple<GameUnit, object>(GameUnit.Boost, Boost);
            list.Add(item);
        }
        return list;
    }

    /// <summary>
    /// kindOfModule is an enum value passed as an int and cast to AircraftKind, WingmanKind,
    /// DeviceKind or BoosterKind according to kind. Currencies and the golden module units ignore
    /// it. Chest and any GameUnit without a case do nothing.
    /// </summary>
    public static void ClaimReward(GameUnit kind, int kindOfModule, int amount, string logResourceItemType, string logResourceItemID)
    {
        switch (kind)
        {
            case GameUnit.Energy:
                Singleton<GameUnitWrapper>.Instance.AddEnergy(amount);
                break;
            case GameUnit.Money:
                Singleton<GameUnitWrapper>.Instance.AddMoney(amount);
                // Only Money and Gem are logged, as a "source" inflow labelled "gold" or "gem";
                // the two log arguments go unused in every other case.
                LogResourceManager.LogResource("source", logResourceItemType, logResourceItemID, "gold", amount);
                break;
            case GameUnit.Gem:
                Singleton<GameUnitWrapper>.Instance.AddGem(amount);
                LogResourceManager.LogResource("source", logResourceItemType, logResourceItemID, "gem", amount);
                break;
            case GameUnit.ModuleAircraft:
                Singleton<AircraftHandler>.Instance.PlusModuleAircraft((AircraftKind)kindOfModule, amount);
                break;
            case GameUnit.ModuleWingman:
                Singleton<WingmanHandler>.Instance.PlusModuleWingman((WingmanKind)kindOfModule, amount);
                break;
            case GameUnit.ModuleDevice:
                Singleton<DeviceHandler>.Instance.PlusModule((DeviceKind)kindOfModule, amount);
                break;
            case GameUnit.HonorPoint:
                // Honor points go to a temporary pool on the user info handler, not to
                // GameUnitWrapper.
                Singleton<UserInfoHandler>.Instance.AddTempHonorPoint(amount);
                break;
            case GameUnit.Boost:
                // The amount is added to the booster object that the handler returns for that
                // BoosterKind.
                Singleton<BoostHandler>.Instance.GetBoost((BoosterKind)kindOfModule).AddBoostNumber(amount);
                break;
            case GameUnit.ModuleGoldenAircraft:
                Singleton<GameUnitWrapper>.Instance.AddModuleGoldenAircraft(amount);
                break;
            case GameUnit.ModuleGoldenWingman:
                Singleton<GameUnitWrapper>.Instance.AddModuleGoldenWingman(amount);
                break;
            case GameUnit.ModuleGoldenDevice:
                Singleton<GameUnitWrapper>.Instance.AddModuleGoldenDevice(amount);
                break;
            case GameUnit.CraftAircraft:
                // Craft units add to the per-item info object from the handler, which is separate
                // from the module counts raised by the Module cases.
                Singleton<AircraftHandler>.Instance.GetAircraftInfo((AircraftKind)kindOfModule).AddCraft(amount);
                break;
            case GameUnit.CraftWingman:
                Singleton<WingmanHandler>.Instance.GetWingmanInfo((WingmanKind)kindOfModule).AddCraft(amount);
                break;
            case GameUnit.CraftDevice:
                Singleton<DeviceHandler>.Instance.GetDeviceInfo((DeviceKind)kindOfModule).AddCraft(amount);
                break;
            case GameUnit.Chest:
                break;
        }
    }
}
