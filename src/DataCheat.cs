/*
 * Persistent singleton of inspector buttons, added through Odin's Button attribute, for editing
 * game state during development. The buttons complete campaign levels, unlock slots, aircraft and
 * wingmen, add crafts, modules, energy and bells, buy items, and load or tune the boss event. The
 * aircraft, wingman and device fields pick the target for the methods that take no argument.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MoreMountains.Tools;
using I2.Loc;
using System;
using Sirenix.OdinInspector;
using SgLib;

public class DataCheat : PersistentSingleton<DataCheat>
{
    public AircraftKind aircraft;
    public WingmanKind wingman;
    public DeviceKind device;
    void Start()
    {

    }
    IEnumerator CoroutineOpenLevel()
    {
        yield return new WaitForSeconds(20);
        Open3LevelNormal();
    }

    [Button]
    public void Open3LevelNormal() {
        // Completes normal campaign levels 0 through 84 at all three difficulties.
        for (var i = 0; i < 85; i++) {
            CampainLevelManager.Instance.CompleteLevel(LevelKind.CampainNormal, DifficultKind.Easy, i);
            CampainLevelManager.Instance.CompleteLevel(LevelKind.CampainNormal, DifficultKind.Hard, i);
            CampainLevelManager.Instance.CompleteLevel(LevelKind.CampainNormal, DifficultKind.Medium, i);
        }
    }

    [Button]
    public void Open80Level()
    {
        // Completes only levels 0 through 5 at each difficulty.
        for (var i = 0; i < 6; i++)
        {
            CampainLevelManager.Instance.CompleteLevel(LevelKind.CampainNormal, DifficultKind.Easy, i);
            CampainLevelManager.Instance.CompleteLevel(LevelKind.CampainNormal, DifficultKind.Hard, i);
            CampainLevelManager.Instance.CompleteLevel(LevelKind.CampainNormal, DifficultKind.Medium, i);
        }
    }

    [Button]
    public void OpenAllSlot()
    {
        for (var i = 0; i < GameDataInfo.NUMBER_OF_SLOT; i++)
        {
            SlotHandler.Instance.GetSlot(i).UnlockSlot();
        }
    }

    [Button]
    public void OpenAllAircraft()
    {
        // Casts 0 to 4 to AircraftKind, so only the first five enum values are set to Bought.
        for (var i = 0; i < 5; i++)
        {
            AircraftHandler.Instance.GetAircraftInfo((AircraftKind)i).SetState(EquipmentState.Bought);
        }
    }

    [Button]
    public void OpenAllWingman()
    {
        // Same pattern for wingmen: only the first five WingmanKind values are bought.
        for (var i = 0; i < 5; i++)
        {
            WingmanHandler.Instance.GetWingmanInfo((WingmanKind)i).SetState(EquipmentState.Bought);
        }
    }

    [Button]
    public void Promote()
    {
        UserInfoHandler.Instance.AddTempHonorPoint(50);

    }

    [Button]
    public void PlusAircraftModule()
    {
        // Uses the aircraft field chosen in the inspector; PlusAircraftCraft and BuyAircraft do
        // the same.
        AircraftHandler.Instance.GetAircraftInfo(aircraft).AddModule(20);
    }
    
    [Button]
    public void PlusAircraftCraft()
    {
        AircraftHandler.Instance.GetAircraftInfo(aircraft).AddCraft(100);
    }

    [Button]
    public void PlusGoldenAircraft()
    {
        GameUnitWrapper.Instance.AddModuleGoldenAircraft(20);
    }

    [Button]
    public void PlusDeviceCraft()
    {
        DeviceHandler.Instance.GetDeviceInfo(DeviceKind.Doppelganger).AddCraft(25);
    }

    [Button]
    public void OpenQuest()
    {
    }

    [Button]
    public void MinusEnergy()
    {
        GameUnitWrapper.Instance.MinusEnergy(160);
    }

    [Button]
    public void PlusBell()
    {
        // PlusCollectEventEnergy calls the same method with 10000 and the same false argument.
        XmasEventManager.Instance.PlusBell(3000, false);
    }

    [Button]
    public void BuyAircraft()
    {
        AircraftHandler.Instance.GetAircraftInfo(aircraft).Buy();
    }

    [Button]
    public void BuyWingman()
    {
        WingmanHandler.Instance.GetWingmanInfo(wingman).Buy();
    }

    [Button]
    public void BuyDevice()
    {
        DeviceHandler.Instance.GetDeviceInfo(device).Buy();
    }
    
    [Button]
    public void CheatBuySubcription()
    {
        SubscriptionOfferWrapper.BuySubscriptionOffer("PremiumStatusSubscription");
    }

    [Button]
    public void LoadSceneBoss()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("CombatBossEventA");
    }

    [Button]
    public void SetHpSceneBoss()
    {
        // Gives the first 12 boss-event enemies a random hp from 10 to 999, since the int overload
        // of Range excludes its maximum. The boss scene must be loaded and listEnemies must hold
        // at least 12 entries.
        for(int i = 0; i<12; i++)
        {
            CombatEventManager.Instance.CombatEventBoss.listEnemies[i].currentHp = UnityEngine.Random.Range(10,1000);
        }
    }

    [Button]
    public void PlusEventEnergy()
    {
        CombatEventManager.Instance.PlusEventEnergy(1000, false);
    }

    [Button]
    public void PlusCollectEventEnergy()
    {
        XmasEventManager.Instance.PlusBell(10000, false);
    }

    [Button]
    public void PlusBombardingScore()
    {
        FakeLeaderboardHandler.Instance.UpdateBombardingUserScore(300);
        // The marker is appended to the pending log before UpdateToServer sends it.
        GameStatistic.Instance.logForServer += "end bombarding";
        GameStatistic.Instance.UpdateToServer();
    }
}
