/*
 * Keeps the shop's daily stock of aircraft, wingman and device modules, the combo chests, the
 * ads-combo counter, the rank offer and the five-star offer, and persists each through
 * SaveLoadHandler under fixed keys. InitData builds the stock lazily: it loads the saved lists, or
 * regenerates them for the player's pilot rank once the saved expiry day is reached. The Clock
 * new-day event also replaces the stock and resets the ads counter. Gold-priced module buys deduct
 * currency first, and only then mark the item bought, save it and grant it. Gem and offer
 * purchases go through IAPController, and a shared callback reacts to sale-off gem packages. The
 * rank and five-star offers are re-evaluated against saved dates when their properties are read.
 */
using System.Collections.Generic;
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.Events;
using System;
using Random = UnityEngine.Random;

/// <summary>
/// manage data of shop
/// set new item in shop every day
/// </summary>
public class ShopHandler : Singleton<ShopHandler>
{
    /// <summary>
    /// Day on which the current module stock expires. GetNewItemInShop sets and saves it, and
    /// InitData regenerates the stock once today has reached it.
    /// </summary>
    public DateTime currentShopDay;

    /// <summary>
    /// Today's aircraft modules keyed by kind. This stays null until InitData or GetNewItemInShop
    /// runs, which the public property triggers on first read.
    /// </summary>
    private Dictionary<AircraftKind, ItemModule> _listItemModuleAircraftInShop;

    private Dictionary<WingmanKind, ItemModule> _listItemModuleWingmanInShop;

    private Dictionary<DeviceKind, ItemModule> _listItemModuleDeviceInShop;

    /// <summary>
    /// Combo chests for sale. They are filled from the sheet for the pilot rank at fill time and
    /// kept for the session unless the list is empty.
    /// </summary>
    private List<ItemComboInShop> listComboInShop;

    /// <summary>
    /// Saved rank offer state, loaded on the first read of ShopRankOffer.
    /// </summary>
    private ShopRankOfferInfo shopRankOfferInfo;

    /// <summary>
    /// Current five-star equipment offer, or null when no candidate is available. The FiveStarOffer
    /// getter loads or selects it.
    /// </summary>
    EquipmentOfferImpl fiveStarOffer;

    /// <summary>
    /// Raised with the combo index after each successful combo buy.
    /// </summary>
    public Action<int> OnBuyComboCompleted = (index) => { };

    public Action OnResetShopModule = () => { };

    public Action OnResetShopAds = () => { };

    public Action OnBuyPremiumSubscription = () => { };

    public Action OnBuyShopGemSaleOff = () => { };

    /// <summary>
    /// -999 marks "not yet loaded"; GetCurrentShopAdsIndex replaces it with the saved value or with
    /// 0.
    /// </summary>
    private int currentShopAdsIndex = -999; //index of Ads Item

    /// <summary>
    /// A negative value means the sale-off gem index must be fetched again; OnPurchaseSuccess sets
    /// it back to -1 after a sale-off purchase.
    /// </summary>
    private int shopGemIndexSaleOff = -1;


    /// <summary>
    /// Purchase callback that BuyGem and BuyGemSale hand to IAPController. Start adds
    /// OnPurchaseSuccess to it and OnDestroy removes it.
    /// </summary>
    private UnityAction<string> callBack;

    public int ShopGemInDexSaleOff
    {
        get
        {
            // Fetched lazily, so the value is read once and then cached until a sale-off purchase
            // clears it.
            if (shopGemIndexSaleOff < 0)
            {
                shopGemIndexSaleOff = ShopGemSaleOffMechanim.GetCurrentGemSaleOff().currentIndexOfGem;
            }
            return shopGemIndexSaleOff;
        }
    }

    public Dictionary<AircraftKind, ItemModule> listItemModuleAircraftInShop
    {
        get
        {
            // InitData also fills the combo list, so the first read of any stock dictionary
            // prepares the whole shop.
            if (_listItemModuleAircraftInShop == null)
            {
                InitData();
            }

            return _listItemModuleAircraftInShop;
        }
    }

    public Dictionary<WingmanKind, ItemModule> listItemModuleWingmanInShop
    {
        get
        {
            // Same lazy initialization as the aircraft list; all three getters share one InitData
            // call.
            if (_listItemModuleWingmanInShop == null)
            {
                InitData();
            }

            return _listItemModuleWingmanInShop;
        }
    }

    public Dictionary<DeviceKind, ItemModule> listItemModuleDeviceInShop
    {
        get
        {
            if (_listItemModuleDeviceInShop == null)
            {
                InitData();
            }

            return _listItemModuleDeviceInShop;
        }
    }


    /// <summary>
    /// Loads the saved rank offer, or builds a fresh one, on first read.
    /// </summary>
    public ShopRankOfferInfo ShopRankOffer
    {
        get
        {
            if (shopRankOfferInfo == null)
            {
                InitShopRank();
            }

            // CheckOfferDate runs on every read, so each access may roll the offer forward or hide
            // it. Exceptions from it are logged, and the current info is still returned.
            try
            {
                CheckOfferDate();
            }
            catch (Exception ex)
            {
                Debug.LogError(ex.Message);
            }
            return shopRankOfferInfo;
        }
    }


    void Start()
    {
        // The properties also call InitData lazily; this guard skips the load when combos already
        // exist.
        if (listComboInShop == null)
            InitData();
        // The subscription is undone in OnDestroy, so a destroyed shop is not called on day
        // change.
        Clock.OnStartNewDay += ResetShopWhenStartNewDay;
        // Combining keeps any handlers already on callBack. Delegate.Remove in OnDestroy removes
        // the matching delegate by target and method.
        callBack = (UnityAction<string>)Delegate.Combine(callBack, new UnityAction<string>(OnPurchaseSuccess));
    }

    void OnPurchaseSuccess(string productID)
    {
        // Only the five sale-off gem packages are handled here; other product IDs fall through
        // with no effect.
        switch (productID)
        {
            case "package_gem_2_sale_off":
            case "package_gem_3_sale_off":
            case "package_gem_4_sale_off":
            case "package_gem_5_sale_off":
            case "package_gem_6_sale_off":
                ShopGemSaleOffMechanim.BoughtGemSaleOff();
                // The next read of ShopGemInDexSaleOff fetches the package now on sale.
                shopGemIndexSaleOff = -1;
                OnBuyShopGemSaleOff();
                break;
        }
    }

    /// <summary>
    /// Get data listItemModuleAircraftInShop or listItemModuleWingmanInShop, listItemModuleDeviceInShop
    /// if this day is new day or it is the first day that user play this game then this function will call
    /// the function GetNewItemInShop
    /// </summary>
    private void InitData()
    {
        //if this is the first time that user played the game 
        if (!SaveLoadHandler.Exist("ShopCurrentDay"))
        {
            // On the very first run, the container tab red dot is lit and the stock is generated
            // with the next day as its expiry.
            PanelShop.ActiveRedDotNotifyTabShop(PanelShop.RedDotNotifyTab.RedDotContainer);
            GetNewItemInShop(UserInfoDataWrapper.GetUserInfo().pilotRank, Clock.GetTheNextDay());
        }
        else
        {
            currentShopDay = SaveLoadHandler.Load<DateTime>("ShopCurrentDay");
            // Stock is replaced once the saved expiry is today or earlier. An expiry equal to
            // today regenerates the stock; an expiry of tomorrow loads the saved lists.
            if (currentShopDay.Date <= DateTime1945.Now.Date)
            {
                GetNewItemInShop(UserInfoDataWrapper.GetUserInfo().pilotRank, Clock.GetTheNextDay());
            }
            else
            {
                // The saved dictionaries are copied into new Dictionary instances before use.
                _listItemModuleAircraftInShop = new Dictionary<AircraftKind, ItemModule>(SaveLoadHandler.Load<Dictionary<AircraftKind, ItemModule>>("ListModuleAircraftInShop"));
                _listItemModuleWingmanInShop = new Dictionary<WingmanKind, ItemModule>(SaveLoadHandler.Load<Dictionary<WingmanKind, ItemModule>>("ListModuleWingmanInShop"));
                _listItemModuleDeviceInShop = new Dictionary<DeviceKind, ItemModule>(SaveLoadHandler.Load<Dictionary<DeviceKind, ItemModule>>("ListModuleDeviceInShop"));
            }
        }

        // Runs on every path, so the combos are filled with whatever rank applies when the shop
        // first initializes.
        CreateListCombo();
    }

    void InitShopRank()
    {
        // With no save, the offer starts at the current pilot rank with a default lastSellDate. It
        // is not written until SaveShopRankOffer is called.
        if (!SaveLoadHandler.Exist("ShopRankOfferInfo"))
        {
            shopRankOfferInfo = new ShopRankOfferInfo();
            shopRankOfferInfo.currentRankSellInShop = Singleton<UserInfoHandler>.Instance.UserInfo.pilotRank;
        }
        else
        {
            shopRankOfferInfo = SaveLoadHandler.Load<ShopRankOfferInfo>("ShopRankOfferInfo");
        }
    }
    private void ResetShopWhenStartNewDay(DateTime obj)
    {
        // Uses the date passed by the Clock event as the new expiry, then resets the ads combo
        // counter.
        GetNewItemInShop(UserInfoDataWrapper.GetUserInfo().pilotRank, obj);
        ResetShopAds();
    }

    /// <summary>
    /// get new listItemModuleAircraftInShop or listItemModuleWingmanInShop, listItemModuleDeviceInShop
    /// call in InitData functions (when new day is coming)
    /// </summary>
    /// <param name="rank"></param>
    private void GetNewItemInShop(int rank, DateTime targetTime)
    {
        // The day is saved before the lists, so a later InitData sees the new expiry.
        currentShopDay = targetTime;
        SaveLoadHandler.Save("ShopCurrentDay", currentShopDay);
        // Each list comes from ShopWrapper for the given rank and is copied into a new dictionary
        // before being saved.
        _listItemModuleAircraftInShop = new Dictionary<AircraftKind, ItemModule>(ShopWrapper.GetListItemModuleAircraft(rank));
        _listItemModuleWingmanInShop = new Dictionary<WingmanKind, ItemModule>(ShopWrapper.GetListItemModuleWingman(rank));
        _listItemModuleDeviceInShop = new Dictionary<DeviceKind, ItemModule>(ShopWrapper.GetListItemModuleDevice(rank));
        SaveListItemInShop(GameUnit.ModuleAircraft);
        SaveListItemInShop(GameUnit.ModuleWingman);
        SaveListItemInShop(GameUnit.ModuleDevice);
        // Lights the module tab red dot and notifies listeners only after all three lists are
        // saved.
        PanelShop.ActiveRedDotNotifyTabShop(PanelShop.RedDotNotifyTab.RedDotModule);
        OnResetShopModule();
    }

    public bool BuyModuleAircraft(AircraftKind kind)
    {
        // Reads the backing field, not the property, so InitData must already have run. A kind
        // absent from today's stock throws KeyNotFoundException. If the gold deduction fails,
        // nothing changes and false is returned.
        if (Singleton<GameUnitWrapper>.Instance.MinusMoney(_listItemModuleAircraftInShop[kind].GoldToBuy))
        {
            // The bought state is saved before the modules are granted and the sink is logged.
            _listItemModuleAircraftInShop[kind].BoughtThisItem();
            SaveListItemInShop(GameUnit.ModuleAircraft);
            Singleton<AircraftHandler>.Instance.GetAircraftInfo(kind).AddModule(_listItemModuleAircraftInShop[kind].NumberOfModule);
            LogResourceManager.LogResource("sink","shop_module", "module_aircraft", "gold", _listItemModuleAircraftInShop[kind].GoldToBuy);
            // Appends a text line to the server log and pushes it right away.
            PersistentSingleton<GameStatistic>.Instance.logForServer = PersistentSingleton<GameStatistic>.Instance.logForServer + "Gold -" + _listItemModuleAircraftInShop[kind].GoldToBuy + " buy module";
            PersistentSingleton<GameStatistic>.Instance.UpdateToServer();
            return true;
        }

        return false;
    }

    public bool BuyModuleWingman(WingmanKind kind)
    {
        // Same flow as BuyModuleAircraft, applied to wingman modules and the wingman save key.
        if (Singleton<GameUnitWrapper>.Instance.MinusMoney(_listItemModuleWingmanInShop[kind].GoldToBuy))
        {
            _listItemModuleWingmanInShop[kind].BoughtThisItem();
            SaveListItemInShop(GameUnit.ModuleWingman);
            Singleton<WingmanHandler>.Instance.GetWingmanInfo(kind).AddModule(_listItemModuleWingmanInShop[kind].NumberOfModule);
            LogResourceManager.LogResource("sink", "shop_module", "module_wingman", "gold", _listItemModuleWingmanInShop[kind].GoldToBuy);
            PersistentSingleton<GameStatistic>.Instance.logForServer = PersistentSingleton<GameStatistic>.Instance.logForServer + "Gold -" + _listItemModuleWingmanInShop[kind].GoldToBuy + " buy module";
            PersistentSingleton<GameStatistic>.Instance.UpdateToServer();
            return true;
        }

        return false;
    }

    public bool BuyModuleDevice(DeviceKind kind)
    {
        // Same flow as BuyModuleAircraft, applied to device modules and the device save key.
        if (Singleton<GameUnitWrapper>.Instance.MinusMoney(_listItemModuleDeviceInShop[kind].GoldToBuy))
        {
            _listItemModuleDeviceInShop[kind].BoughtThisItem();
            SaveListItemInShop(GameUnit.ModuleDevice);
            Singleton<DeviceHandler>.Instance.GetDeviceInfo(kind).AddModule(_listItemModuleDeviceInShop[kind].NumberOfModule);
            LogResourceManager.LogResource("sink", "shop_module", "module_device", "gold", _listItemModuleDeviceInShop[kind].GoldToBuy);
            PersistentSingleton<GameStatistic>.Instance.logForServer = PersistentSingleton<GameStatistic>.Instance.logForServer + "Gold -" + _listItemModuleDeviceInShop[kind].GoldToBuy + " buy module";
            PersistentSingleton<GameStatistic>.Instance.UpdateToServer();
            return true;
        }

        return false;
    }

    private void SaveListItemInShop(GameUnit kind)
    {
        // Kinds other than the three module kinds save nothing.
        switch (kind)
        {
            case GameUnit.ModuleAircraft:
                SaveLoadHandler.Save("ListModuleAircraftInShop", _listItemModuleAircraftInShop);
                break;
            case GameUnit.ModuleWingman:
                SaveLoadHandler.Save("ListModuleWingmanInShop", _listItemModuleWingmanInShop);
                break;
            case GameUnit.ModuleDevice:
                SaveLoadHandler.Save("ListModuleDeviceInShop", _listItemModuleDeviceInShop);
                break;
        }
    }

    /// <summary>
    /// Get ListCombo, if the null or empty then call CreateListCombo functions
    /// Call from parent user
    /// </summary>
    /// <returns></returns>
    public List<ItemComboInShop> GetListComboInShop()
    {
        // CreateListCombo only refills when the list is null or empty, so repeated calls return
        // the same list.
        CreateListCombo();        
        return listComboInShop;
    }

    /// <summary>
    /// Get info from ShopCombosSheet
    /// </summary>
    private void CreateListCombo()
    {
        // An empty list counts as missing, so an empty result from the sheet is fetched again on
        // the next call.
        if (listComboInShop == null || listComboInShop.Count == 0)
        {
            listComboInShop = ShopWrapper.GetListComboInShop(UserInfoDataWrapper.GetUserInfo().pilotRank);
        }
    }
    /// <summary>
    /// save data when open combo
    /// call from panel
    /// </summary>
    /// <param name="index"></param>
    public List<ItemRewardData> BuyCombo(int index)
    {
        // Each entry of the chosen combo is rolled on its own. The combo list must already be
        // filled, and an index outside it throws.
        List<ItemRewardData> toReturnList = new List<ItemRewardData>();        
        int length = listComboInShop[index].lstItem.Count;
        for (int j = 0; j < length; j++)
        {
            // Float Random.Range includes both ends, so the roll lies in [0, 0.99]. An entry with
            // ratio 0.5 drops about half the time, and one with ratio above 0.99 always drops.
            float roll = Random.Range(0f, 0.99f);
            if (roll < listComboInShop[index].lstItem[j].ratio)
            {
                // Integer Random.Range excludes its upper bound, so max + 1 makes the amount
                // inclusive: min 2 and max 5 give 2 to 5.
                int amount = Random.Range(listComboInShop[index].lstItem[j].min,
                    listComboInShop[index].lstItem[j].max + 1);
                switch (listComboInShop[index].lstItem[j].kind)
                {
                    case GameUnit.Energy:
                    case GameUnit.Money:
                    case GameUnit.Gem:
                    case GameUnit.HonorPoint:
                    case GameUnit.ModuleGoldenAircraft:
                    case GameUnit.ModuleGoldenWingman:
                    case GameUnit.ModuleGoldenDevice:
                        // Plain currencies and golden modules give a single reward entry, which is
                        // skipped when the rolled amount is zero.
                        if (amount > 0)
                        {
                            ItemRewardData item = new ItemRewardData(listComboInShop[index].lstItem[j].kind, amount);
                            toReturnList.Add(item);
                        }
                        break;
                    case GameUnit.ModuleAircraft:
                        // The amount is split across numberOfKind different equipment: amount 10
                        // with 3 kinds gives 3, 3 and 4, each paid to a different shuffled index.
                        // A numberOfKind of 0 copies nothing, so no entries are added.
                        int[] moduleAmountAircrafts = new int[listComboInShop[index].lstItem[j].numberOfKind];
                        Array.Copy(GetNumberOfAllModule(amount, listComboInShop[index].lstItem[j].numberOfKind), moduleAmountAircrafts,
                            listComboInShop[index].lstItem[j].numberOfKind);
                        // Shuffling and then taking the first numberOfKind indices picks distinct
                        // aircraft at random. The list must hold at least numberOfKind entries.
                        List<int> aircraftIndex = new List<int>(Singleton<AircraftHandler>.Instance.GetAircraftIndexThatUsingInGame());
                        aircraftIndex.Shuffle();
                        for (int i = 0; i < moduleAmountAircrafts.Length; i++)
                        {
                            int pickedIndex = aircraftIndex[i];
                            ItemRewardData item = new ItemRewardData(listComboInShop[index].lstItem[j].kind, moduleAmountAircrafts[i], pickedIndex);
                            toReturnList.Add(item);
                        }
                        break;
                    case GameUnit.ModuleWingman:
                        int[] moduleAmountWingmans = new int[listComboInShop[index].lstItem[j].numberOfKind];
                        Array.Copy(GetNumberOfAllModule(amount, listComboInShop[index].lstItem[j].numberOfKind), moduleAmountWingmans,
                            listComboInShop[index].lstItem[j].numberOfKind);
                        // Same random distinct pick as for aircraft, drawn from the wingmen in
                        // use.
                        List<int> wingmanIndex = new List<int>(Singleton<WingmanHandler>.Instance.GetWingmanIndexThatUsingInGame());
                        wingmanIndex.Shuffle();
                        for (int i = 0; i < moduleAmountWingmans.Length; i++)
                        {
                            int pickedIndex = wingmanIndex[i];
                            ItemRewardData item = new ItemRewardData(listComboInShop[index].lstItem[j].kind, moduleAmountWingmans[i], pickedIndex);
                            toReturnList.Add(item);
                        }

                        break;
                    case GameUnit.ModuleDevice:
                        int[] moduleAmountDevices = new int[listComboInShop[index].lstItem[j].numberOfKind];
                        Array.Copy(GetNumberOfAllModule(amount, listComboInShop[index].lstItem[j].numberOfKind), moduleAmountDevices,
                            listComboInShop[index].lstItem[j].numberOfKind);
                        // Same random distinct pick, drawn from the devices in use.
                        List<int> deviceIndex = new List<int>(Singleton<DeviceHandler>.Instance.GetDeviceIndexThatUsingInGame());
                        deviceIndex.Shuffle();
                        for (int i = 0; i < moduleAmountDevices.Length; i++)
                        {
                            int pickedIndex = deviceIndex[i];
                            ItemRewardData item = new ItemRewardData(listComboInShop[index].lstItem[j].kind, moduleAmountDevices[i], pickedIndex);
                            toReturnList.Add(item);
                        }
                        break;
                    case GameUnit.Boost:
                        int[] boostAmounts = new int[listComboInShop[index].lstItem[j].numberOfKind];
                        Array.Copy(GetNumberOfAllModule(amount, listComboInShop[index].lstItem[j].numberOfKind), boostAmounts,
                            listComboInShop[index].lstItem[j].numberOfKind);
                        // Boost targets are every BoosterKind value by position, from 0 to count
                        // minus 1, shuffled so each chosen booster is different.
                        int boostCount = Enum.GetNames(typeof(BoosterKind)).Length;

                        List<int> boostIndex = new List<int>();
                        for (int i = 0; i < boostCount; i++)
                        {
                            boostIndex.Add(i);
                        }

                        boostIndex.Shuffle();
                        for (int i = 0; i < boostAmounts.Length; i++)
                        {
                            int pickedIndex = boostIndex[i];
                            ItemRewardData item = new ItemRewardData(listComboInShop[index].lstItem[j].kind, boostAmounts[i], pickedIndex);
                            toReturnList.Add(item);
                        }
                        break;
                    case GameUnit.CraftAircraft:
                        int[] moduleAmountCraftAircrafts = new int[listComboInShop[index].lstItem[j].numberOfKind];
                        Array.Copy(GetNumberOfAllModule(amount, listComboInShop[index].lstItem[j].numberOfKind), moduleAmountCraftAircrafts,
                            listComboInShop[index].lstItem[j].numberOfKind);
                        // Craft rewards draw from the craftable aircraft list, with each entry
                        // cast to an int index.
                        int aircraftCount = Singleton<AircraftHandler>.Instance.GetAircraftIndexThatCraft().Length;
                        List<int> coreAircraftList = new List<int>();
                        for (int i = 0; i < aircraftCount; i++)
                        {
                            coreAircraftList.Add((int)Singleton<AircraftHandler>.Instance.GetAircraftIndexThatCraft()[i]);
                        }
                        coreAircraftList.Shuffle();
                        for (int i = 0; i < moduleAmountCraftAircrafts.Length; i++)
                        {
                            int pickedIndex = coreAircraftList[i];
                            ItemRewardData item = new ItemRewardData(listComboInShop[index].lstItem[j].kind, moduleAmountCraftAircrafts[i], pickedIndex);
                            toReturnList.Add(item);
                        }
                        break;
                    case GameUnit.CraftWingman:
                        int[] moduleAmountCraftWingmans = new int[listComboInShop[index].lstItem[j].numberOfKind];
                        Array.Copy(GetNumberOfAllModule(amount, listComboInShop[index].lstItem[j].numberOfKind), moduleAmountCraftWingmans,
                            listComboInShop[index].lstItem[j].numberOfKind);
                        // Wingman craft candidates come from GetCraftWingmanThatUsingInGame, which
                        // is read again on each loop pass.
                        int wingmanCount = Singleton<WingmanHandler>.Instance.GetCraftWingmanThatUsingInGame().Length;
                        List<int> coreWingmanList = new List<int>();
                        for (int i = 0; i < wingmanCount; i++)
                        {
                            coreWingmanList.Add((int)Singleton<WingmanHandler>.Instance.GetCraftWingmanThatUsingInGame()[i]);
                        }
                        coreWingmanList.Shuffle();
                        for (int i = 0; i < moduleAmountCraftWingmans.Length; i++)
                        {
                            int pickedIndex = coreWingmanList[i];
                            ItemRewardData item = new ItemRewardData(listComboInShop[index].lstItem[j].kind, moduleAmountCraftWingmans[i], pickedIndex);
                            toReturnList.Add(item);
                        }
                        break;
                    case GameUnit.CraftDevice:
                        int[] moduleAmountCraftDevices = new int[listComboInShop[index].lstItem[j].numberOfKind];
                        Array.Copy(GetNumberOfAllModule(amount, listComboInShop[index].lstItem[j].numberOfKind), moduleAmountCraftDevices,
                            listComboInShop[index].lstItem[j].numberOfKind);
                        // Device craft candidates come from GetCraftDeviceThatUsingInGame, which
                        // is read again on each loop pass.
                        int deviceCount = Singleton<DeviceHandler>.Instance.GetCraftDeviceThatUsingInGame().Length;
                        List<int> coreDeviceList = new List<int>();
                        for (int i = 0; i < deviceCount; i++)
                        {
                            coreDeviceList.Add((int)Singleton<DeviceHandler>.Instance.GetCraftDeviceThatUsingInGame()[i]);
                        }
                        coreDeviceList.Shuffle();
                        for (int i = 0; i < moduleAmountCraftDevices.Length; i++)
                        {
                            int pickedIndex = coreDeviceList[i];
                            ItemRewardData item = new ItemRewardData(listComboInShop[index].lstItem[j].kind, moduleAmountCraftDevices[i], pickedIndex);
                            toReturnList.Add(item);
                        }
                        break;
                }
            }
        }

        // Rewards are granted before the log and the combo-success handling, and the same list is
        // returned for display.
        ClaimReward(toReturnList, "open_chest", "chest_" + index);
        PersistentSingleton<GameStatistic>.Instance.logForServer = PersistentSingleton<GameStatistic>.Instance.logForServer + "Change many in open chest " + index;
        PersistentSingleton<GameStatistic>.Instance.UpdateToServer();
        // Advances the ads counter when index is 3, then raises OnBuyComboCompleted.
        WhenBuyComboSuccess(index);
        return toReturnList;
    }

    public int GetCurrentShopAdsIndex()
    {
        // Loaded once per session; afterwards the cached value is returned.
        if (currentShopAdsIndex == -999)
        {
            // On first use ever, 0 is saved so later sessions load it.
            if (!SaveLoadHandler.Exist("ShopAdsCurrentItemIndex"))
            {
                currentShopAdsIndex = 0;
                SaveLoadHandler.Save("ShopAdsCurrentItemIndex", currentShopAdsIndex);
            }
            else
            {
                currentShopAdsIndex = SaveLoadHandler.Load<int>("ShopAdsCurrentItemIndex");
            }
        }

        return currentShopAdsIndex;
    }

    public void ResetShopAds()
    {
        // Runs on each new day: the counter restarts at 0, the container red dot is lit, the value
        // is saved and listeners are notified.
        currentShopAdsIndex = 0;
        PanelShop.ActiveRedDotNotifyTabShop(PanelShop.RedDotNotifyTab.RedDotContainer);
        SaveLoadHandler.Save("ShopAdsCurrentItemIndex", currentShopAdsIndex);
        OnResetShopAds();
    }

    /// <summary>
    /// split the amount of modules in a reward item into equal parts, the last part takes the remainder
    /// i.e: amount 12, numberOfModule 3 => [4, 4, 4]
    /// </summary>
    /// <param name="amount"></param>
    /// <returns></returns>
    private int[] GetNumberOfAllModule(int amount, int numberOfModule)
    {
        // A part count of zero is treated as one part holding the whole amount.
        if (numberOfModule == 0)
        {
            numberOfModule = 1;
        }
        int[] parts = new int[numberOfModule];
        // Uses integer division, and the remainder goes to the last part. Amount 10 in 3 parts
        // gives [3, 3, 4]; amount 2 in 3 parts gives [0, 0, 2].
        int amountPerPart = amount / numberOfModule;

        int totalNumbers = 0;
        for (int i = 0; i < numberOfModule - 1; i++)
        {
            parts[i] = amountPerPart;
            totalNumbers += amountPerPart;
        }

        // The last part is the amount minus the sum of the other parts, so all parts always add up
        // to the amount.
        parts[numberOfModule - 1] = amount - totalNumbers;
        return parts;
    }

    public void WhenBuyComboSuccess(int index)
    {
        // Each buy of combo index 3 moves the ads counter on by one and saves it.
        if (index == 3) //ads combo
        {
            currentShopAdsIndex = GetCurrentShopAdsIndex() + 1;
            SaveLoadHandler.Save("ShopAdsCurrentItemIndex", currentShopAdsIndex);
        }

        OnBuyComboCompleted(index);
    }

    public void BuyGem(int index, Vector3 pos, UnityAction<Vector3> callBackPosition)
    {
        // Buys the regular package from the gem sheet row. The shared callBack receives the
        // product ID, and only sale-off IDs act in OnPurchaseSuccess.
        Singleton<IAPController>.Instance.Purchase(ShopGemSheet.Get(index).packageName, callBack, pos, callBackPosition);
    }

    public void BuyGemSale(int index, Vector3 pos, UnityAction<Vector3> callBackPosition)
    {
        // Uses the sale-off package name from the same sheet row; on success it flows into the
        // OnPurchaseSuccess handling.
        Singleton<IAPController>.Instance.Purchase(ShopGemSheet.Get(index).packageNameSaleOff, callBack, pos, callBackPosition);
    }


    public bool BuyGold(int index)
    {
        bool isBought = false;

        // Gems are deducted first; gold is added and logged only when the deduction succeeds. Log
        // IDs are 1-based, so index 0 logs "gold_1".
        isBought = Singleton<GameUnitWrapper>.Instance.MinusGem(ShopGoldSheet.Get(index).gems);
        if (isBought)
        {
            Singleton<GameUnitWrapper>.Instance.AddMoney(ShopGoldSheet.Get(index).gold);
            LogResourceManager.LogResource("source", "shop_gold", "gold_" + (index + 1), "gold", ShopGoldSheet.Get(index).gold);
            LogResourceManager.LogResource("sink", "shop_gold", "gold_" + (index + 1), "gem", ShopGoldSheet.Get(index).gems);
            PersistentSingleton<GameStatistic>.Instance.logForServer = PersistentSingleton<GameStatistic>.Instance.logForServer
                + "Gem -" + ShopGoldSheet.Get(index).gems + ", Gold +" + ShopGoldSheet.Get(index).gold + " buy gold";
            PersistentSingleton<GameStatistic>.Instance.UpdateToServer();
        }

        return isBought;
    }

    /// <summary>
    /// Claim reward after buy combo
    /// this function will call from shop panel when buy a combo
    /// </summary>
    /// <param name="reward"></param>
    public void ClaimReward(List<ItemRewardData> reward, string logResourceItemType, string logResourceItemID)
    {
        // Each item goes to RewardConverter with its kind, module index and amount, tagged with
        // the given log type and ID. An empty list grants nothing.
        int length = reward.Count;
        for (int i = 0; i < length; i++)
        {
            RewardConverter.ClaimReward(reward[i].kind, reward[i].kindOfModule, reward[i].amount, logResourceItemType, logResourceItemID);
        }
    }


    public OfferPackage GetOfferInfo(OfferKind kind)
    {
        OfferPackage offer = new OfferPackage();
        // Offers are stored under the kind's name. With no save, a fresh package is built from
        // that name, and nothing is saved here.
        if (SaveLoadHandler.Exist(kind.ToString()))
        {
            offer = SaveLoadHandler.Load<OfferPackage>(kind.ToString());
        }
        else
        {
            offer = new OfferPackage(kind.ToString());
        }

        return offer;
    }

    public void BuyOffer(OfferKind kind, UnityAction<string> callBack)
    {
        // The caller supplies its own callback, separate from the shared gem callBack.
        Singleton<IAPController>.Instance.Purchase(ShopOfferWrapper.GetProductID(kind), callBack);
    }

    public void BuyXmasEventOffer(XmasIAPKind kind, UnityAction<string> callBack)
    {
        Singleton<IAPController>.Instance.Purchase(XmasEventInfoWrapper.GetIAPProductID(kind),callBack);
    }

    public void BuyCombatEventOffer(CombatEventIAPKind kind, UnityAction<string> callBack)
    {
        Singleton<IAPController>.Instance.Purchase(CombatEventWrapper.GetIAPProductID(kind), callBack);
    }

    public void UserGetNewRank()
    {
        // Each ShopRankOffer read reruns CheckOfferDate before the new rank and today's date are
        // set and saved.
        ShopRankOffer.currentRankSellInShop = Singleton<UserInfoHandler>.Instance.UserInfo.pilotRank;
        ShopRankOffer.lastSellDate = DateTime1945.Now.Date;
        SaveShopRankOffer();
    }

    public void BuyOffer()
    {
        // Records the rank on sale as bought and sets -1, so IsSellingRankOffer returns false
        // until CheckOfferDate picks another rank.
        ShopRankOffer.listRankBought.Add(ShopRankOffer.currentRankSellInShop);
        ShopRankOffer.currentRankSellInShop = -1;
        SaveShopRankOffer();
    }

    public void CheckOfferDate()
    {
        // Players at rank 0 never get a rank offer rolled.
        if (Singleton<UserInfoHandler>.Instance.UserInfo.pilotRank == 0)
        {
            return;
        }
        // Differences are counted in whole days. Four days after the last sell date the gap
        // exceeds 3 and a new offer is picked; after two or three days the else branch runs.
        if (DateTime1945.Now.Date.Subtract(shopRankOfferInfo.lastSellDate) > TimeSpan.FromDays(3))
        {
            // When the number of bought ranks equals the pilot rank, nothing is rolled and
            // lastSellDate is left unchanged.
            if (shopRankOfferInfo.listRankBought.Count == Singleton<UserInfoHandler>.Instance.UserInfo.pilotRank)
            {
                return;
            }
            shopRankOfferInfo.currentRankSellInShop = Singleton<UserInfoHandler>.Instance.UserInfo.pilotRank;
            // Searches from the pilot rank downward for the highest rank not yet bought: at rank
            // 5, with 5 and 4 bought, rank 3 goes on sale.
            for (int i = Singleton<UserInfoHandler>.Instance.UserInfo.pilotRank; i >= 0; i--)
            {
                if (!shopRankOfferInfo.listRankBought.Contains(i))
                {
                    shopRankOfferInfo.currentRankSellInShop = i;
                    break;
                }
            }
            // Resetting the date here starts a new cycle, and the change is saved.
            shopRankOfferInfo.lastSellDate = DateTime1945.Now.Date;
            SaveShopRankOffer();
        }
        else if (DateTime1945.Now.Date.Subtract(shopRankOfferInfo.lastSellDate) > TimeSpan.FromDays(1))
        {
            // Hides the offer once more than one day has passed since it started. This change is
            // kept in memory only, because SaveShopRankOffer is not called in this branch.
            if (shopRankOfferInfo.currentRankSellInShop > 0)
            {
                shopRankOfferInfo.currentRankSellInShop = -1;
            }
        }
    }

    public bool IsSellingRankOffer()
    {
        // can not buy special pack 
        if (ShopRankOffer.currentRankSellInShop <= 0)
        {
            return false;
        }
        return true;
    }

    public void SaveShopRankOffer()
    {
        SaveLoadHandler.Save("ShopRankOfferInfo", shopRankOfferInfo);
    }

    public EquipmentOfferImpl FiveStarOffer
    {
        get
        {
            // Null also means "no offer available", so loading or selection is retried on each
            // read until an offer exists.
            if (fiveStarOffer == null)
            {
                if (!SaveLoadHandler.Exist("FiveStarOffer"))
                {
                    SetFiveStarOffer();
                }
                else
                {
                    fiveStarOffer = SaveLoadHandler.Load<EquipmentOfferImpl>("FiveStarOffer");
                    if (fiveStarOffer != null)
                    {
                        // A saved offer from another date is replaced with a fresh selection.
                        if (fiveStarOffer.currentDate != DateTime1945.Now.Date)
                        {
                            SetFiveStarOffer();
                        }
                    }
                }
            }
            return fiveStarOffer;
        }
    }

    private bool IsInCanSoldDays()
    {
        // The five-star pack is offered only on Tuesday, Thursday and Saturday.
        return (DateTime1945.Now.DayOfWeek == DayOfWeek.Tuesday
            || DateTime1945.Now.DayOfWeek == DayOfWeek.Thursday
            || DateTime1945.Now.DayOfWeek == DayOfWeek.Saturday);
    }

    public bool IsShowFiveStarPack()
    {
        // The day check comes first, so the five-star offer is not loaded or picked on other days.
        if (!IsInCanSoldDays())
        {
            return false;
        }
        if (FiveStarOffer == null)
        {
            return false;
        }
        if (FiveStarOffer.isBought)
        {
            return false;
        }
        return true;
    }

    #region FIVE STAR FUNCTIONS 
    private void SetFiveStarOffer()
    {
        // Candidates are offer indices 0 to amountOfOffer minus 1. An index is dropped if its
        // aircraft, wingman or device is already bought.
        int amountOfOffer = EquipmentOfferMechanim.GetNumberOfOfferFiveStar();
        List<int> listAircraftNotBought = new List<int>();
        for (int i = 0; i < amountOfOffer; i++)
        {
            if (Singleton<AircraftHandler>.Instance.GetAircraftInfo(EquipmentOfferMechanim.GetAircraftKind(i)).state == EquipmentState.Bought
                || Singleton<WingmanHandler>.Instance.GetWingmanInfo(EquipmentOfferMechanim.GetListWingmanKind(i)).state == EquipmentState.Bought
                || Singleton<DeviceHandler>.Instance.GetDeviceInfo(EquipmentOfferMechanim.GetListDeviceKind(i)).state == EquipmentState.Bought)
            {
                continue;
            }
            listAircraftNotBought.Add(i);
        }
        if (listAircraftNotBought.Count > 0)
        {
            // Shuffling and taking the first entry picks one candidate at random.
            listAircraftNotBought.Shuffle();
            fiveStarOffer = new EquipmentOfferImpl(EquipmentOfferMechanim.GetOfferID(listAircraftNotBought[0]));
            SaveFiveStarOffer();
        }
        else
        {
            // With no candidates, fiveStarOffer stays null and IsShowFiveStarPack returns false.
            fiveStarOffer = null;
        }
    }

    public void BoughtFiveStarOffer()
    {
        // Requires fiveStarOffer to be non-null, as it is when IsShowFiveStarPack has returned
        // true.
        fiveStarOffer.isBought = true;
        SaveFiveStarOffer();
    }

    private void SaveFiveStarOffer()
    {
        SaveLoadHandler.Save("FiveStarOffer", fiveStarOffer);
    }

    #endregion

    private void OnDestroy()
    {
        // Mirrors the subscriptions made in Start.
        Clock.OnStartNewDay -= ResetShopWhenStartNewDay;
        callBack = (UnityAction<string>)Delegate.Remove(callBack, new UnityAction<string>(OnPurchaseSuccess));
    }
}
