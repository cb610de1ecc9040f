/*
 * Runs the continue flow when the player dies in a combat event fight, and writes the fight's gun
 * stock HP back to the event manager. A death freezes time and opens the energy popup. Paying
 * energy, or gems from the fallback popup, sets a continue flag. The matching turn-off method
 * reads that flag and either re-equips the player or reports the death and ends the fight.
 */
using MoreMountains.NiceVibrations;
using MoreMountains.Tools;
using SkyGameKit;
using System.Collections.Generic;
using UnityEngine;

public class CombatEventController : Singleton<CombatEventController>
{

    /// <summary>
    /// Gun stock HP for this fight. EndFight and OnApplicationPause match each entry to a boss
    /// enemy by id, so only entries whose id appears in CombatEventBoss.listEnemies are written
    /// back.
    /// </summary>
    public List<CombatEventManager.EnemyInBossInfo> listCombatGunStock;
    [SerializeField] private GameObject popupEnergy;
    [SerializeField] private GameObject popupGem;
    [SerializeField] private GameObject notEnoughGem;
    /// <summary>
    /// Set by a successful energy or gem payment, then read by the turn-off methods to choose
    /// between continuing and ending. It is cleared after use, so the next death asks again.
    /// </summary>
    private bool isContinuePlay;

    public System.Action playerDieCombatEvent = () => { };

    // Start is called before the first frame update
    void Start()
    {
        listCombatGunStock = new List<CombatEventManager.EnemyInBossInfo>();
        isContinuePlay = false;
        // The player's death in the fight opens the continue popup.
        UIStatePlayInGame.Instance.playerDie += ShowPopUpUseEnergy;
    }

    #region popup_energy

    public void ShowPopUpUseEnergy()
    {
        popupEnergy.SetActive(true);
        // Time stays frozen until DelayTurnOffEnergy or DelayTurnOffGem sets the scale back to 1.
        Time.timeScale = 0;
        DG.Tweening.DOTween.Play("MoveIn_EventEnergy");
    }

    public void ExitPopUpEnergy()
    {
        DG.Tweening.DOTween.Play("MoveOut_EventEnergy");
    }

    public void DelayTurnOffEnergy()
    {
        Time.timeScale = 1;
        popupEnergy.SetActive(false);
        if (isContinuePlay)
        {
            SpawnPlayer.Instance.ActiveCombatEventEquipment();
            isContinuePlay = false;
        }
        else
        {
            // Without a payment, listeners are told of the death and the fight ends after a delay
            // of 4.
            playerDieCombatEvent();
            this.Delay(4, () =>
            {
                EndFight();
            });
        }
    }

    public void UserEnergy()
    {
        if (CombatEventManager.Instance.FightBoss())
        {
            isContinuePlay = true;
            ExitPopUpEnergy();
        }
        else
        {
            // With too little energy, the energy popup is hidden at once without its move-out
            // tween and the gem popup takes over, with time still at zero.
            ShowPopUpUseGemBuyEnergy();
            popupEnergy.SetActive(false);
        }
    }

    #endregion

    #region popup_gem_

    public void ShowPopUpUseGemBuyEnergy()
    {
        popupGem.SetActive(true);
        DG.Tweening.DOTween.Play("MoveIn_EventGem");
    }

    public void ExitPopUpGem()
    {
        DG.Tweening.DOTween.Play("MoveOut_EventGem");
    }

    public void DelayTurnOffGem()
    {
        popupGem.SetActive(false);
        Time.timeScale = 1;
        if (isContinuePlay)
        {
            SpawnPlayer.Instance.ActiveCombatEventEquipment();
            isContinuePlay = false;
        }
        else
        {
            playerDieCombatEvent();
            this.Delay(4, () =>
            {
                EndFight();
            });
        }
    }

    public void ClickBuyEnergy()
    {
        // The gem payment itself buys the continue; no event energy is added here.
        if (GameUnitWrapper.Instance.MinusGem(CombatEventManager.number_of_gem_use_to_buy_energy))
        {
            LogResourceManager.LogResource("sink", "play_combat_event", "play_combatingame", "gem", CombatEventManager.number_of_gem_use_to_buy_energy);
            isContinuePlay = true;
            ExitPopUpGem();
        }
        else
        {
            // On failure the gem popup stays open behind the warning.
            notEnoughGem.SetActive(true);
        }
    }

    #endregion


    public void EndFight()
    {
        int lengthList = CombatEventController.Instance.listCombatGunStock.Count;
        for (int i = 0; i < lengthList; i++)
        {
            // The inner scan stops at the first enemy with the same id, and entries with no match
            // are skipped.
            for (int j = 0; j < CombatEventManager.Instance.CombatEventBoss.listEnemies.Count; j++)
            {
                if (CombatEventManager.Instance.CombatEventBoss.listEnemies[j].id == listCombatGunStock[i].id)
                {
                    // Passes the list index j, not the id; a HP at or below zero marks that enemy
                    // Dead.
                    CombatEventManager.Instance.ChangeHpGunStock(j, listCombatGunStock[i].currentHp);
                    break;
                }
            }
        }
        CombatEventManager.Instance.EndFight();

        AutoNextMenu.keyMenu = 3;
        LoadingManager.Instance.LoadingSceneWithAnimation("Menu");
    }

    /// <summary>
    /// Does the same write-back and save when the app pauses, but stays in the fight instead of
    /// loading the menu.
    /// </summary>
    private void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            int lengthList = CombatEventController.Instance.listCombatGunStock.Count;
            for (int i = 0; i < lengthList; i++)
            {
                for (int j = 0; j < CombatEventManager.Instance.CombatEventBoss.listEnemies.Count; j++)
                {
                    if (CombatEventManager.Instance.CombatEventBoss.listEnemies[j].id == listCombatGunStock[i].id)
                    {
                        CombatEventManager.Instance.ChangeHpGunStock(j, listCombatGunStock[i].currentHp);
                        break;
                    }
                }
            }
            CombatEventManager.Instance.EndFight();
        }
    }

}
