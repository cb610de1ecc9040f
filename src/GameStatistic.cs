/*
 * Persistent singleton that keeps per-run counters, currencies, settings and the device id across
 * scenes. Each scene change is matched by scene name. A "Menu" scene zeroes the run counters,
 * refreshes the event flags and sets the campaign chapter from the current level. "TryEquipment",
 * "Level" and "Introduce" scenes set a chapter, clear the trial equipment or count full-screen
 * ads. MoneyCollect turns the flight counter into a gold amount based on the current mode's
 * reward, and UpdateToServer sends logForServer and then empties it.
 */
using System;
using System.Collections.Generic;
using MoreMountains.Tools;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameStatistic : PersistentSingleton<GameStatistic>
{
    public int currentlevel;

    public int money;
    public int bronze;
    public int silver;
    public int ring;
    public int combatEnergy;
    public int gem;

    public int combatMoney;
    public int combatGem;
    
    public int enemyAircraftKilledNumber ;
    public int enemyTankKilledNumber;
    public int enemyShipKilledNumber;
    public int enemyBossKilledNumber;
    public float flyKilometerNumber;
    public int countFullScreenAds;

    public enum ItemKind
    {
        Money,
        Bronze,
        Silver,
        Gems,
        Magnet,
        Powerup,
        HP,
        Shield,
        Ring,
        Holi,
        value
    }

    public TryEquipment equipmentKind;
    public int kindOfModuleToTry;
    public bool isStopDropMoney;
    public bool isTesting; 

    /// <summary>
    /// Divisors used by MoneyCollect for difficulty values 0, 1 and 2, in that order.
    /// </summary>
    public float totaltimeEasymode = 120f;
    public float totaltimeNormalmode = 180f;
    public float totaltimeHardmode = 240f;

    //event 
    public bool isOpenEventNoel = true;
    public bool isOpenEventCombatEnergy = true;
    public List<WavePowerInfoFirebase> listWavePowerInfoFireBase;

    public string logForServer = string.Empty;
    public string deviceID;

    public int counterConversationIntroduce;
    public bool isCanClaim;
    public bool isFirstTimeOpen;

    public string[] SceneNameTry = new[]
    {
        "TryEquipment_mapbien",
        "TryEquipment_mapsong",
        "TryEquipment_maptuyet"
    };
    
    private DifficultKind difficult;
    /// <summary>
    /// Kept as a field, so when the active scene name matches none of the checks in MoneyCollect
    /// the previous value is used again.
    /// </summary>
    private int levelGoldUnit;
    private void Start()
    {
        countFullScreenAds = 0;
        counterConversationIntroduce = 1;
        listWavePowerInfoFireBase = new List<WavePowerInfoFirebase>();
        isFirstTimeOpen = true;
        SceneManager.activeSceneChanged += ChangedActiveScene;
        // A stored id is reused; otherwise the advertising id is requested asynchronously, so
        // deviceID stays unset until the callback runs.
        if ((SaveLoadHandler.Exist("GAID")))
        {
            deviceID = SaveLoadHandler.Load<string>("GAID");
        }
        else
        {
            Application.RequestAdvertisingIdentifierAsync((advertisingId, trackingEnabled, error) =>
            {
                deviceID = advertisingId;
                // Only non-empty ids are saved, so a failed request is tried again on the next
                // start.
                if (!string.IsNullOrEmpty(deviceID))
                    SaveLoadHandler.Save("GAID", deviceID);
            });
        }

    }

    private void ChangedActiveScene(Scene current, Scene next)
    {
        // The checks are independent, so a scene name containing more than one keyword runs every
        // matching branch in this order; combatMoney and combatGem are not reset here.
        if (next.name.Contains("Menu"))
        {
            money = 0;
            bronze = 0;
            silver = 0;
            enemyAircraftKilledNumber = 0;
            enemyTankKilledNumber = 0;
            enemyShipKilledNumber = 0;
            enemyBossKilledNumber = 0;
            flyKilometerNumber = 0;
            ring = 0;
            combatEnergy = 0;
            gem = 0;
            
            isOpenEventNoel = Singleton<XmasEventManager>.Instance.IsInEvent();
            isOpenEventCombatEnergy = Singleton<CombatEventManager>.Instance.IsInEvent();

            // The chapter comes from the current level's entry in totalNormalLevel and is then
            // clamped: with 5 chapters, a chapter of 5 becomes 4.
            Singleton<CampainLevelManager>.Instance.SetChapter(
                Singleton<CampainLevelManager>.Instance
                    .totalNormalLevel[
                        Singleton<CampainLevelManager>.Instance.CurrentLevel]
                    .chapterNumber);
            //display map game
            if (Singleton<CampainLevelManager>.Instance.CurrentChapter >= Singleton<CampainLevelManager>.Instance.totalNumberOfChapter)
            {
                Singleton<CampainLevelManager>.Instance.SetChapter(Singleton<CampainLevelManager>.Instance.totalNumberOfChapter - 1);
            }
        }


        if (next.name.Contains("TryEquipment"))
        {
            Singleton<CampainLevelManager>.Instance.SetChapter(3);
        }

        if (next.name.Contains("Level"))
        {
            ResetTryEquipmentStats();
            // Counts every entry into a scene whose name contains "Level".
            countFullScreenAds++;
        }
        
        if (next.name.Contains("Introduce"))
        {
            Singleton<CampainLevelManager>.Instance.SetChapter(1);
        }
    }

    public string TryEquipment(TryEquipment kind, int kindOfModuleInInt)
    {
        equipmentKind = kind;
        kindOfModuleToTry = kindOfModuleInInt;
        
        
        // Integer Random.Range excludes the upper bound, so any of the three trial scenes can be
        // picked; the name is returned without loading anything.
        int randomindex = UnityEngine.Random.Range(0, SceneNameTry.Length);
        string scenename = SceneNameTry[randomindex];
        Singleton<CampainLevelManager>.Instance.SetChapter(1);
        return scenename;
    }

    public void ResetTryEquipmentStats()
    {
        equipmentKind = global::TryEquipment.None;
    }
    public int MoneyCollect()
    {
        string currentlevelName = SceneManager.GetActiveScene().name;
        if (currentlevelName.Contains("Level"))
        {
            // A tenth of the reward money for level number currentlevel + 1 at the current
            // campaign difficulty.
            levelGoldUnit = LevelRewardWrapper.GetCampainLevelReward(currentlevel + 1, Singleton<CampainLevelManager>.Instance.CurrentDifficult).money / 10;
        }
        else if (currentlevelName.Contains("Protect"))
        {
            levelGoldUnit = ProtectionLevelInfoWrapper.GetGoldTotalCollect(
                Singleton<ProtectionLevelManager>.Instance.GetCurrentDifficult()) / 10;
        }
        else if (currentlevelName.Contains("Bombarding"))
        {
            levelGoldUnit = BombardingLevelInfoWrapper.GetGoldTotalCollect(
                Singleton<BombardingLevelManager>.Instance.GetCurrentDifficult()) / 10;
        }
    
        // Only CampainLevelManager's difficulty picks the divisor, even in Protect or Bombarding
        // scenes.
        int curdifficult = (int) Singleton<CampainLevelManager>.Instance.CurrentDifficult;

        float count = 0;
        // Nothing is paid unless some money, bronze or silver was collected; with a unit of 100,
        // flyKilometerNumber 60 and easy mode, the result is 100 * 60 / 120 = 50, and a difficulty
        // outside 0..2 gives 0.
        if (money + bronze + silver > 0)
        {
            switch (curdifficult)
            {
                case 0:
                    count = levelGoldUnit * flyKilometerNumber / totaltimeEasymode;
                    break;
                case 1:
                    count = levelGoldUnit * flyKilometerNumber / totaltimeNormalmode;
                    break;
                case 2:
                    count = levelGoldUnit * flyKilometerNumber / totaltimeHardmode;
                    break;
            }
        }

        // The cast drops the fraction, so 49.9 becomes 49.
        return (int)count;
    }

    public bool IsHasEvent()
    {
        if (Singleton<XmasEventManager>.Instance.IsInEvent() == true) return true;
        if (Singleton<CombatEventManager>.Instance.IsInEvent() == true) return true;
        return false;
    }

    public void UpdateToServer()
    {
        AccountManager.Instance.UpdateToServer(logForServer);
        // Emptied after it is handed over, so the next update starts from an empty log.
        logForServer = string.Empty;
    }
}
