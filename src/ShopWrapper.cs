using System;
using System.Collections.Generic;
using MoreMountains.Tools;

/// <summary>
/// Builds the shop's offers for a pilot rank: the daily module offers, picked among the aircraft,
/// wingmen and devices used in game that the rank unlocks, and the combos of ShopCombosSheet.
/// </summary>
public class ShopWrapper
{
    /// <summary>
    /// Module offers of each equipment type in the daily shop.
    /// </summary>
    public const int NUMBER_OF_ITEM_MODULE_IN_SHOP = 3;

    /// <summary>
    /// An offer sells this many modules per pilot rank: 5 at rank 1, 20 at rank 4.
    /// </summary>
    public const int NUMBER_OF_MODULE_PER_RANK = 5;

    /// <summary>
    /// Gold for one module. Aircraft, wingman and device keep the ratio of their buying prices in
    /// the info sheets (10000, 8000 and 6000 at rank 1).
    /// </summary>
    public const int GOLD_PER_MODULE_AIRCRAFT = 100;
    public const int GOLD_PER_MODULE_WINGMAN = 80;
    public const int GOLD_PER_MODULE_DEVICE = 60;

    public static Dictionary<AircraftKind, ItemModule> GetListItemModuleAircraft(int rank)
    {
        Dictionary<AircraftKind, ItemModule> list = new Dictionary<AircraftKind, ItemModule>();
        foreach (int i in PickKinds(Singleton<AircraftHandler>.Instance.GetAircraftIndexThatUsingInGame(), k => AircraftInfoInitSheet.Get(k).rankToUnlock, rank))
        {
            list.Add((AircraftKind)i, new ItemModule(rank * NUMBER_OF_MODULE_PER_RANK, rank * NUMBER_OF_MODULE_PER_RANK * GOLD_PER_MODULE_AIRCRAFT));
        }
        return list;
    }

    public static Dictionary<WingmanKind, ItemModule> GetListItemModuleWingman(int rank)
    {
        Dictionary<WingmanKind, ItemModule> list = new Dictionary<WingmanKind, ItemModule>();
        foreach (int i in PickKinds(Singleton<WingmanHandler>.Instance.GetWingmanIndexThatUsingInGame(), k => WingmanInfoInitSheet.Get(k).rankToUnlock, rank))
        {
            list.Add((WingmanKind)i, new ItemModule(rank * NUMBER_OF_MODULE_PER_RANK, rank * NUMBER_OF_MODULE_PER_RANK * GOLD_PER_MODULE_WINGMAN));
        }
        return list;
    }

    public static Dictionary<DeviceKind, ItemModule> GetListItemModuleDevice(int rank)
    {
        Dictionary<DeviceKind, ItemModule> list = new Dictionary<DeviceKind, ItemModule>();
        foreach (int i in PickKinds(Singleton<DeviceHandler>.Instance.GetDeviceIndexThatUsingInGame(), k => DeviceInfoInitSheet.Get(k).rankToUnlock, rank))
        {
            list.Add((DeviceKind)i, new ItemModule(rank * NUMBER_OF_MODULE_PER_RANK, rank * NUMBER_OF_MODULE_PER_RANK * GOLD_PER_MODULE_DEVICE));
        }
        return list;
    }

    /// <summary>
    /// A random pick of at most NUMBER_OF_ITEM_MODULE_IN_SHOP kinds among those used in game whose
    /// unlock rank is at or under the given rank.
    /// </summary>
    private static List<int> PickKinds(int[] indexUsingInGame, Func<int, int> rankToUnlock, int rank)
    {
        List<int> kinds = new List<int>();
        foreach (int i in indexUsingInGame)
        {
            if (rankToUnlock(i) <= rank)
            {
                kinds.Add(i);
            }
        }
        kinds.Shuffle();
        if (kinds.Count > NUMBER_OF_ITEM_MODULE_IN_SHOP)
        {
            kinds.RemoveRange(NUMBER_OF_ITEM_MODULE_IN_SHOP, kinds.Count - NUMBER_OF_ITEM_MODULE_IN_SHOP);
        }
        return kinds;
    }

    /// <summary>
    /// The combos of the rank's band, by indexOfCombo: each ShopCombosSheet row whose band holds the
    /// rank is one item of its combo.
    /// </summary>
    public static List<ItemComboInShop> GetListComboInShop(int rank)
    {
        List<ItemComboInShop> combos = new List<ItemComboInShop>();
        foreach (ShopCombosSheet row in ShopCombosSheet.GetDictionary().Values)
        {
            if (row.rankPilotMin > rank || row.rankPilotMax < rank)
            {
                continue;
            }
            while (combos.Count <= row.indexOfCombo)
            {
                combos.Add(new ItemComboInShop());
            }
            ItemComboInShop.ItemInCombo item = new ItemComboInShop.ItemInCombo();
            item.kind = (GameUnit)Enum.Parse(typeof(GameUnit), row.kind);
            item.ratio = row.ratio;
            item.min = row.min;
            item.max = row.max;
            item.numberOfKind = row.numberOfKind;
            combos[row.indexOfCombo].lstItem.Add(item);
        }
        return combos;
    }
}
