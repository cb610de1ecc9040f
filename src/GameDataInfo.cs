/*
 * Holds the string keys, key templates, limits, scene names and action labels shared across the
 * game, plus two small helpers. The equipment Save methods fill the KEY_PRE_* templates through
 * string.Format, and the MAX_*_SUBRANK_PER_RANK values set their level formulas and sub-rank
 * rollover. Every member is const, so its value is compiled into each place that uses it, and
 * renaming a stored key string leaves data saved under the old string unread.
 * ConvertToFireBaseDifficult maps game difficulty onto the logger's difficulty enum, and
 * GetUserMaxRank reads the pilot rank sheet.
 */
using UnityEngine;

public class GameDataInfo
{
    /// <summary>
    /// Each template has one {0} slot, so a caller must pass exactly the value that tells one item
    /// apart from the next.
    /// </summary>
    public const string KEY_PRE_AIRCRAFT = "Aircraft_{0}";
    public const string KEY_PRE_WINGMAN = "Wingman_{0}";
    public const string KEY_PRE_DEVICE = "Device_{0}";

    #region KEY PLAYER PREFS FOR 2.0
    //USER INFO
    public const string GAME_UNIT_ENERGY = "GameUnitEnergy";
    /// <summary>
    /// Currency counters share the GameUnit prefix with the golden module keys below, but each is a
    /// separate stored entry.
    /// </summary>
    public const string GAME_UNIT_MONEY = "GameUnitMoney";
    public const string GAME_UNIT_GEM = "GameUnitGem";

    public const string GAME_UNIT_MODULE_GOLDEN_AIRCRAFT = "GameUnitModuleGoldenAircraft";
    public const string GAME_UNIT_MODULE_GOLDEN_WINGMAN = "GameUnitModuleGoldenWingman";
    public const string GAME_UNIT_MODULE_GOLDEN_DEVICE = "GameUnitModuleGoldenDevice";

    public const string USER_INFO = "UserInfo";

    //SLOT_INFO => KEY_TAG + IndexSlot
    public const string SLOT_INFO = "SlotInfo_{0}";

    //PLAY INFO
    //LEVEL_INFO => KEY_LEVEL_INFO_TAG + chapter + level
    public const string LEVEL_INFO = "LevelInfo_{0}";
    /// <summary>
    /// One placeholder: formatting with 2 gives ChapterInfo_2. LEVEL_INFO above also has a single
    /// slot, so whatever identifies a level must arrive as one formatted argument.
    /// </summary>
    public const string CHAPTER_INFO = "ChapterInfo_{0}";
    public const string CURRENT_LEVEL = "CurrentLevel";
    public const string CURRENT_CHAPTER = "CurrentChapter";

    //SHOP
    public const string THE_NEXT_DAY = "TheNextDay";

    //Key for save list quest to playerprefs
    public const string KEY_LIST_QUEST = "ListQuest";

    //Key for save list module aircraft in shop
    public const string KEY_LIST_MODULE_AIRCRAFT_IN_SHOP = "ListModuleAircraftInShop";
    /// <summary>
    /// One shop list key per equipment kind, beside the aircraft key above.
    /// </summary>
    public const string KEY_LIST_MODULE_WINGMAN_IN_SHOP = "ListModuleWingmanInShop";
    public const string KEY_LIST_MODULE_DEVICE_IN_SHOP = "ListModuleDeviceInShop";
    public const string KEY_CURRENT_DAY_SHOP = "ShopCurrentDay";
    /// <summary>
    /// The countdown constant below is the double 3600 * 4 = 14400, not an int.
    /// </summary>
    public const string KEY_TIME_SHOP_ADS_LAST_OPEN = "TimeShopAdsLastOpen";
    public const string KEY_SHOP_ADS_CURRENT_ITEM_INDEX = "ShopAdsCurrentItemIndex";

    //clock in shop situation show
    public const double TIME_SHOP_ADS_COUNT_DOWN_TO_OPEN = 3600 * 4;


    //SETTING
    public const string KEY_SETTING_CONTROL_TYPE = "SettingControlType";
    public const string KEY_SETTING_MUSIC = "SettingMusic";
    public const string KEY_SETTING_SOUND = "SettingSound";
    public const string KEY_SETTING_SENSITIVE = "SettingSensitive";

    //Level of chapter
    public const int LEVEL_MAX_CHAPTER = 10;
    public const int MAX_LEVEL_CAN_PLAY = 100;

    //Daily refill energy
    public const int MAX_ENERGY_NATURAL_INCREASE = 100;

    //Daily Reward, Fake Leaderboard
    public const string KEY_DAILY_REWARD_DATE = "DailyRewardDate";

    //remove ads gift
    public const string KEY_REMOVE_ADS = "RemoveAds";

    public const string empty_field = "not";

    //Drop Item
    public const int MAX_STAR_OPEN_CONTAINER_SUPPLY = 10;
    public const int MAX_CONTAINER_EACH_CHAPTER = 3;

    //Device
    public const int ENERGY_NEED_TO_PLAY = 3;

    //ads 3rd
    public const string KEY_CAN_PLAY_INTERSTITIAL_ADS = "CanPlayInterstitialAds";

    //Key save advertisingId to db
    public const string KEY_ADVERTISING_ID = "AdvertisingID";
    public const string KEY_TIME_REFILL_ENERGY = "TimeRefillEnergy";
    public const string KEY_FIREBASE_MAX_LEVEL = "FirebaseMaxLevel";

    //CONFIG TRY
    public const int RANK_OF_EQUIPMENT_TO_TRY = 5;

    //CONDITION
    public const string CONDITION_USER_RANK = "Condition_Rank";
    public const string CONDITION_AIRCRAFT_OWN = "Condition_AircraftUserOwn";
    public const string CONDITION_NUMBER_AIRCRAFT_OWN = "Condition_NumberAircraftUserOwn";

    //Conditions cant play level
    public const string KEY_CHECK_ABLE_TO_PLAY_NOT_UNLOCK_DIFFICULT = "NotUnlockDifficult";
    public const string KEY_CHECK_ABLE_TO_PLAY_NOT_UNLOCK_LEVEL = "NotUnlockLevel";
    public const string KEY_CHECK_ABLE_TO_PLAY_NOT_ENOUGH_ENERGY = "NotEnoughEnergy";

    /// <summary>
    /// The stored text is TimeFirstOpenGame, so search saved data by that string rather than by the
    /// constant's name.
    /// </summary>
    public const string KEY_FIRS_TIME_OPEN_GAME = "TimeFirstOpenGame";

    //COMBAT
    public const string KEY_BOMBARDING_TURN_NUMBER = "BombardingTurnNumber";
    public const string KEY_PROTECTION_TURN_NUMBER = "ProtectionTurnNumber";
    public const string KEY_FIRST_TIME_PLAY_BOMBARDING = "FirstTimePlayBombarding";
    /// <summary>
    /// Bombarding and protection have separate daily limits, though both are 5.
    /// </summary>
    public const int MAX_TURN_BOMBARDING_CAN_PLAY_EACH_DAY = 5;
    public const int MAX_TURN_PROTECTION_CAN_PLAY_EACH_DAY = 5;

    //Fake Leaderboard
    public const int MAX_FAKE_LEADERBOARD_NUMBER_OF_USER = 20;
    public const int MAX_FAKE_USER_RANK = 11;

    //Quest
    public const int MAX_ADDITIONAL_QUEST_EACH_DAY = 3;

    //quest 3rd
    public const string KEY_TIME_WATCH_VIDEO_IN_QUEST_CURRENT_DAY = "TimeWatchVideoInQuest";
    public const int MAX_TIME_WATCH_VIDEO_IN_QUEST_EACH_DAY = 1;
    public const int GEM_PLUS_WHEN_WATCH_VIDEO_QUEST = 3;

    //offer
    public const int MAX_DAY_OPEN_NEXT_RANK_OFFER = 3;
    public const string KEY_CURRENT_GEM_SALE_OFF = "CurrentGemSaleOff";

    //Supply Ads (midnight)
    public const string KEY_SUPPLY_ADS = "SupplyAds";

    public const int MAX_QUEST_PER_DAY = 5;

    //Premium Status OFFER SUBSCRIPTION (Midnight)
    public const string KEY_PREMIUM_STATUS_OFFER_SUBSCRIPTION = "PremiumStatusSubscription";

    //Current Supply Pack Offer
    public const string KEY_CRAFT_AIRCRAFT_KIND_IN_COMBO_SHOP = "CraftAircraftKindInComboShopEachWeek";
    public const string KEY_CRAFT_WINGMAN_KIND_IN_COMBO_SHOP = "CraftWingmanKindInComboShopEachWeek";
    public const string KEY_CRAFT_DEVICE_KIND_IN_COMBO_SHOP = "CraftDeviceKindInComboShopEachWeek";
    public const string KEY_CURRENT_SUPPLY_PACK_OFFER = "CurrentSupplyPackOffer";

    //Setting KEY
    public const string KEY_VIBRATION_SETTING = "VibrationSetting";
    public const string KEY_LANGUAGE_SETTING = "LanguageSetting";

    //HALLOWEEN
    //Number of energy got
    public const string KEY_NUMBER_OF_COLLECT_ENERGY_GOT = "NumberOfCollectEnergyGot";
    //Reward point
    public const string KEY_COLLECT_REWARD_DATUM_POINT = "CollectEventRewardDatumPoint";

    //key save info in active time
    public const string KEY_COLLECT_ENERGY_INFO = "CollectEnergyInfo";


    //ADS
    public const int MAX_BELL_CAN_GET_PER_DAY = 750;
    public const int MAX_SUPPLY_ADS_PER_DAY = 3;
    public const int LOWEST_LEVEL_REQUIRED_TO_SHOW_SUPPLY = 8;

    //key
    public const string KEY_GAID = "GAID";

    //Bowl event
    #region COMBAT EVENT
    //COMBAT EVENT BOSS
    public const string KEY_COMBAT_EVENT_BOSS_STATE = "CombatEventBossState";
    public const string SCENE_COMBAT_EVENT = "CombatBossEventA";
    public const int TUTORIAL_LEVEL_TO_BOUGHT_WINGMAN = 1;
    public const int TUTORIAL_LEVEL_TO_BOUGHT_DEVICE = 2;
    /// <summary>
    /// These stored strings do not follow the constant names, so look up saved data by the string
    /// value rather than the name.
    /// </summary>
    public const string KEY_NUMBER_OF_COMBAT_EVENT_ENERGY = "NumberOfBowlGot";
    public const string KEY_COMBAT_REWARD_DATUM_POINT = "HoliRewardDatumPoint";

    public const string KEY_COMBAT_EVENT_ENERGY_PER_DAY = "HoliEventEnergyPerDay";
    #endregion

    public const string KEY_SHOP_RANK_OFFER = "ShopRankOfferInfo";

    #region BOMBARDING, PROTECT
    /// <summary>
    /// Plain top-league score keys for the two modes and the event, with no placeholder.
    /// </summary>
    public const string KEY_BOMBARDING_TOP_LEAGUE_SCORE = "BombardingTopLeagueScore";
    public const string KEY_PROTECT_TOP_LEAGUE_SCORE = "ProtectTopLeagueScore";
    public const string KEY_EVENT_TOP_LEAGUE_SCORE = "EventTopLeagueScore";
    #endregion

    //5 star offer
    public const string KEY_FIVE_STAR_OFFER = "FiveStarOffer";


    //LAST MONDAY WHEN OPEN GAME
    public const string KEY_LAST_MONDAY_OPEN_GAME = "LastMondayOpenGame";

    //KEY CHECK IS BUY IAP
    public const string KEY_IS_BUY_IAP = "IsBuyIAP";

    #endregion

    #region CONSTRAINT
    //MAX RANK, LEVEL
    public const int MAX_AIRCRAFT_RANK = 10;
    /// <summary>
    /// The sub-rank counts set each level formula's multiplier and Upgrade's rollover point;
    /// isMaxLevel compares against the upgrade sheets' sizes instead of these rank caps. Top levels
    /// by the formula: aircraft rank 10, sub-rank 10 gives 9 * 11 + 10 = 109, wingman rank 5,
    /// sub-rank 5 gives 4 * 6 + 5 = 29, device rank 10, sub-rank 3 gives 9 * 4 + 3 = 39.
    /// </summary>
    public const int MAX_AIRCRAFT_SUBRANK_PER_RANK = 11;
    public const int MAX_WINGMAN_RANK = 5;
    public const int MAX_WINGMAN_SUBRANK_PER_RANK = 6;
    public const int MAX_DEVICE_RANK = 10;
    /// <summary>
    /// Changing this changes the level index of every saved device, since GetLevel and GetLevelTry
    /// multiply by it and Upgrade rolls over at it.
    /// </summary>
    public const int MAX_DEVICE_SUBRANK_PER_RANK = 4;

    //NUMBER OF SLOT
    public const int NUMBER_OF_SLOT = 4;

    //One hundred
    public const int PERCENT_ONE_HUNDRED = 100;

    //Star for play mode
    public const int MAX_STAR_EACH_LEVEL = 3;

    public const string ads_key = "Ads";


    //Ads session
    public const int MAX_ADS_ITEM_IN_SHOP = 3;

    /// <summary>
    /// Plain scene name strings; SCENE_NAME_BOMBARDING and SCENE_NAME_PROTECT hold the same text as
    /// PLAY_BOMBARDING and PLAY_PROTECT below, but editing one constant does not change the other.
    /// </summary>
    public const string SCENE_NAME_MENU = "Menu";
    public const string SCENE_NAME_LEVEL = "Level";
    public const string SCENE_NAME_TRY_EQUIPMENT = "TryEquipment";
    public const string SCENE_NAME_INTRO = "Introduce";
    public const string SCENE_NAME_LOADING_DATA = "LoadingData";

    public const string SCENE_NAME_PROTECT = "Protect";
    public const string SCENE_NAME_ENDPROTECT = "EndProtect";
    public const string SCENE_NAME_BOMBARDING = "Bombarding";
    public const string SCENE_NAME_ENDBOMBARDING = "EndBombarding";
    public const string SCENE_NAME_DATA_FOR_DESIGN = "DataForDesign";
    public const string SCENE_NAME_DATA_FOR_DESIGN_ZENVELOR = "DataForDesignZenvelor";

    //supply rate
    public const string WAVE_POWER = "WavePower";

    //EARN
    public const string EARN_ENERGY = "ENERGY +";
    /// <summary>
    /// Earn labels end with + and spend labels with -, except EARN_MODULE and SPEND_MODULE, which
    /// are both "Module " with a trailing space, so the text alone does not tell a gain from a
    /// spend.
    /// </summary>
    public const string EARN_GEM = "Gem +";
    public const string EARN_GOLD = "Gold +";
    public const string EARN_MODULE = "Module ";
    public const string EARN_BOOSTER = "Booster +";
    public const string EARN_GOLDEN_MODULE_AIRCRAFT = "Golden Aircraft +";
    public const string EARN_GOLDEN_MODULE_WINGMAN = "Golden Wingman +";
    public const string EARN_GOLDEN_MODULE_DEVICE = "Golden Device +";

    //SPEND
    public const string SPEND_ENERGY = "ENERGY -";
    public const string SPEND_GEM = "Gem -";
    public const string SPEND_GOLD = "Gold -";
    public const string SPEND_MODULE = "Module ";
    public const string SPEND_BOOSTER = "Booster -";
    public const string SPEND_GOLDEN_MODULE_AIRCRAFT = "Golden Aircraft -";
    public const string SPEND_GOLDEN_MODULE_WINGMAN = "Golden Wingman -";
    public const string SPEND_GOLDEN_MODULE_DEVICE = "Golden Device -";

    //UNLOCK
    public const string UNLOCK_AIRCRAFT = "Unlock A";
    /// <summary>
    /// Short labels use A, W and D in place of aircraft, wingman and device, as the BUY_ and
    /// UPGRADE_ labels below also do.
    /// </summary>
    public const string UNLOCK_WINGMAN = "Unlock W";
    public const string UNLOCK_DEVICE = "Unlock D";

    //CHANGE
    public const string CHANGE_LANGUAGE = "Language";
    public const string CHANGE_USER_NAME = "Name";
    public const string CHANGE_AVATAR = "Avatar";

    public const string COLLECT_EVENT_ENERGY = "Event Energy +";


    public const string PLAY_BOMBARDING = "Bombarding";
    public const string PLAY_PROTECT = "Protect";
    public const string CHANGE_MANY = "Change many in";
    public const string CLAIM_DAILY_GIFT = "Daily Gift";
    public const string CLAIM_EVENT = "Claim Event";
    //For Admin Change
    public const string CHANGE_USER_RANK = "User Rank";
    public const string CHANGE_FB_ID = "FB ID";
    public const string COMPLETE_LEVEL = "complete cp";
    public const string END_LEVEL = "end cp";

    public const string BUY_GOLD = "buy gold";
    public const string BUY_GEM = "buy gem";
    public const string BUY_ENERGY = "buy energy";
    public const string PLAY_LEVEL = "play cp";
    public const string OPEN_CHEST = "open chest";
    public const string BUY_STARTER_PACK = "buy starterpack";
    public const string BUY_PREMIUM_PACK = "buy premium";
    public const string BUY_SUPPLY_PACK = "buy supply";
    public const string BUY_MODULE = "buy module";
    public const string BUY_AIRCRAFT = "buy A";
    public const string BUY_WINGMAN = "buy W";
    public const string BUY_DEVICE = "buy D";
    public const string COMMUNITY = "community";
    public const string END_PROTECT = "end protect";
    public const string END_BOMBARDING = "end bombarding";
    public const string CLAIM_QUEST_ITEM = "quest";
    public const string UPGRADE_AIRCRAFT = "upgrade A";
    public const string UPGRADE_WINGMAN = "upgrade W";
    public const string UPGRADE_DEVICE = "upgrade D";

    //Reward daily premium
    public const string PREMIUM_GIFT_EVERY_DAY = "premium gift";

    public const string LUCKY_WHEEL = "lucky wheel";

    //Fake leaderboard
    public const string FAKE_LEADERBOARD = "fake leaderboard";

    //Shop Main Show
    public const string BUY_SLOT = "buy slot";
    //Reset All Quest if Every Quest done
    public const string RESET_QUEST = "reset quest";
    public const string NEW_QUEST = "new quest";

    //Save aircraft equipping
    public const string SAVE_AIRCRAFT = "save aircraft";

    public const string BUY_BOOSTER = "buy booster";

    #endregion

    public const string BUY_RANK_OFFER = "buy rank offer";
    public const string BUY_FIVE_STAR_OFFER = "buy 5* offer";

    /// <summary>
    /// Moves each difficulty one name up the logger's scale: Easy becomes Normal, Medium becomes
    /// Hard and Hard becomes Hardest. Any other DifficultKind value, including one cast from an
    /// unlisted integer, gives Other.
    /// </summary>
    public static FalconFirebaseLogger.DifficultyLevel ConvertToFireBaseDifficult(DifficultKind kind)
    {
        switch (kind)
        {
            case DifficultKind.Easy:
                return FalconFirebaseLogger.DifficultyLevel.Normal;
            case DifficultKind.Medium:
                return FalconFirebaseLogger.DifficultyLevel.Hard;
            case DifficultKind.Hard:
                return FalconFirebaseLogger.DifficultyLevel.Hardest;
            default:
                return FalconFirebaseLogger.DifficultyLevel.Other;
        }

    }

    /// <summary>
    /// Uses the entry count of PilotRankSheet's dictionary as the maximum, so adding or removing a
    /// sheet row changes it, and an empty sheet gives 0.
    /// </summary>
    public static int GetUserMaxRank()
    {
        return PilotRankSheet.GetDictionary().Count;
    }
}
