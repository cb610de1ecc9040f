/*
 * Runs one part of a multi-part boss fight, or the boss body itself when isChildBoss is false. On
 * Restart, a child part reads its shared entry from the combat-event data by indexEnemy and takes
 * its HP and bullet damage from that entry. It then mirrors each later HP change back into the
 * entry. A part already recorded as dead dies again shortly after restart. While enemyIsActive is
 * set, falling HP steps through three bullet-hell groups at 70% and 30%, and reaching zero drops
 * items and kills the part. The remaining actions link the camera controller, switch parts, pick
 * explosion visuals and fire grouped events.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UniRx;
using SkyGameKit;
using UnityEngine;
using Sirenix.OdinInspector;
using MoreMountains.Tools;
using DarkTonic.MasterAudio;
using System.Linq;
using DG.Tweening;
using PathologicalGames;

public class EnemyBossEventA : EnemyParent
{
    public GameObject[] item;
    public GameObject[] groupBulletHells;
    public bool isChildBoss = true;
    [EnemyField]
    public int indexEnemy = 0;
    [EnemyField]
    public int indexReward = 0;
    [Header("State Dead")]
    [EnemyField]
    public int layerParentDeadObject;
    public Transform deadObject;

    /// <summary>
    /// Animation names played by OpenAnimationBossSpawnEnemy.
    /// </summary>
    string open = "open";
    string close = "clode";

    /// <summary>
    /// HP-ratio thresholds set in Restart: group 0 while above 0.7, group 1 while above 0.3, group
    /// 2 while above 0.
    /// </summary>
    float[] cacheRationHPChangeBulletHell;
    /// <summary>
    /// The bullet-hell group now shown; during one life it only moves forward, and Die resets it.
    /// </summary>
    int indexBulletHell = 0;

    CameraBossEvent cameraBossEventACtrl;

    CombatEventManager.EnemyInBossInfo dataBossEvent;

    /// <summary>
    /// Until this is true, HP can be written, such as from saved data in Restart, without switching
    /// groups, dropping items or dying.
    /// </summary>
    bool enemyIsActive = false;

    public override long CurrentHP
    {
        get
        {
            return _currentHP;
        }

        set
        {
            _currentHP = value;

            // HP is copied into the shared entry only while that entry is Live; a non-child part
            // has no entry and only stores the value.
            if (dataBossEvent != null && dataBossEvent.state.Equals(EnemyStates.Live))
            {
                dataBossEvent.currentHp = value;
                if (enemyIsActive)
                {
                    ForceActiveBulletHellShindenByHealthEveryTime();
                    // Death happens inside the setter, so any path that lowers HP to zero or below
                    // drops the items and kills the part; Die then clears enemyIsActive.
                    if (CurrentHP <= 0)
                    {
                        DropItem();
                        Die();
                    }

                    if (ProgessHp != null)
                        ProgessHp.transform.localScale = new Vector3((float)CurrentHP / startHP, ProgessHp.transform.localScale.y, ProgessHp.transform.localScale.z);
                    if (BarHp != null)
                        BarHp.SetActive(true);
                }
            }
        }
    }

    [Button]
    public void Test()
    {
        // This inspector button writes 400 HP into this part's shared entry directly, without
        // going through CurrentHP.
        CombatEventManager.Instance.CombatEventBoss.listEnemies[indexEnemy].currentHp = 400;
        Debug.LogError("Test " + indexEnemy);
    }

    public void DropItem()
    {
        // Spawns one of each listed item from ItemPool at this position; an empty array drops
        // nothing.
        int total = item.Length;

        if (total > 0)
        {
            for (int i = 0; i < total; i++)
            {
                PoolManager.Pools["ItemPool"].Spawn(item[i], transform.position, Quaternion.identity);
            }
        }
    }

    public override void Restart()
    {
        // The dead object goes back under this part and is hidden, so it moves with the part until
        // Die moves it out.
        deadObject.gameObject.SetActive(false);
        deadObject.SetParent(this.transform);

        // A fresh array on each restart; the thresholds are fixed in code, not set in the
        // inspector.
        cacheRationHPChangeBulletHell = new float[] { 0.7f, 0.3f, 0.0f };

        if (isChildBoss)
        {
            // The entry is added to the gun stock list only once, however many times the part
            // restarts.
            dataBossEvent = CombatEventManager.Instance.CombatEventBoss.listEnemies[indexEnemy];
            if (!CombatEventController.Instance.listCombatGunStock.Contains(dataBossEvent))
            {
                CombatEventController.Instance.listCombatGunStock.Add(dataBossEvent);
            }

            // Max HP comes from the wrapper and current HP from the saved entry, so a part that
            // took damage earlier comes back with its saved HP.
            startHP = CombatEventWrapper.GetHpOfEnemy(indexEnemy);
            int total = powerEnemyEditor.damageEnemyEditors.Length;
            if (total > 0)
            {
                for (int i = 0; i < total; i++)
                {
                    EnemyBehavior.DamageEnemyEditor dmgInfo = powerEnemyEditor.damageEnemyEditors[i];
                    if (dmgInfo.ubhShotCtrl == null)
                    {
                        Debug.Log("dmgInfo.ubhShotCtrl == null");
                        continue;
                    }
                    int totalShot = dmgInfo.ubhShotCtrl.m_shotList.Count;
                    for (int j = 0; j < totalShot; j++)
                    {
                        if (dmgInfo.ubhShotCtrl.m_shotList[j] == null)
                        {
                            Debug.Log("dmgInfo.ubhShotCtrl.m_shotList[j] == null");
                            continue;
                        }
                        if (dmgInfo.ubhShotCtrl.m_shotList[j].m_shotObj == null)
                        {
                            Debug.Log("dmgInfo.ubhShotCtrl.m_shotList[j].m_shotObj == null");
                            continue;
                        }
                        // Each shot of each configured controller gets this index's damage from
                        // the wrapper, truncated to int; a missing controller, shot or shot object
                        // is logged and skipped.
                        dmgInfo.ubhShotCtrl.m_shotList[j].m_shotObj.m_bullet_damage = (int)CombatEventWrapper.GetDamageOfEnemy(indexEnemy);
                    }
                }
            }

            // This goes through the property, but enemyIsActive is false at first spawn and after
            // Die, so it causes no group change or death then.
            CurrentHP = dataBossEvent.currentHp;
        }
        else
        {
            // A non-child part has no saved entry and uses a fixed 10 HP.
            startHP = 10;
            CurrentHP = startHP;
        }

        if (BarHp != null)
            BarHp.SetActive(false);

        State = EnemyState.Started;
        startTime = Time.time;

        LevelManager.Instance.OnEnemySpawned(this);
        started?.Invoke();

        afterSecond?.ForEach(x => this.Delay(x.param, x.Invoke));

        // A part already recorded dead is killed again a quarter second after restart, as a
        // dead-zone kill, so Die leaves the entry unchanged.
        if (dataBossEvent != null && dataBossEvent.state.Equals(EnemyStates.Dead))
        {
            this.Delay(0.25f, () =>
            {
                Die(SkyGameKit.EnemyKilledBy.DeadZone);
            });
        }

        // Taken off first, so a part restarted or reused from the pool answers a player death once.
        if (CombatEventController.Instance != null)
        {
            CombatEventController.Instance.playerDieCombatEvent -= MoveBoss;
            CombatEventController.Instance.playerDieCombatEvent += MoveBoss;
        }
    }

    private void OpenAnimationBossSpawnEnemy()
    {
        // Only the boss body plays open, then plays close one second later.
        if (!isChildBoss)
        {
            PlayAnimation(open);
            this.Delay(1, () =>
            {
                PlayAnimation(close);
            });
        }
    }

    public override void Die(EnemyKilledBy type = EnemyKilledBy.Player)
    {
        // The dead object is shown and moved under this part's parent, so it no longer follows
        // this transform.
        ActiveBurningObjectToParent(layerParentDeadObject);

        // Only a player kill of a live entry whose reward is not collected marks it Dead with zero
        // HP; other kill types leave the entry as it is.
        if (dataBossEvent != null && type.Equals(EnemyKilledBy.Player) && !dataBossEvent.isCollectReward && dataBossEvent.state.Equals(EnemyStates.Live))
        {
            dataBossEvent.currentHp = 0;
            dataBossEvent.state = EnemyStates.Dead;
        }

        enemyIsActive = false;
        // Resetting the index and passing -1 turns off every bullet-hell group, since no group
        // index matches -1.
        indexBulletHell = 0;
        ActiveBulletHellShinden(-1);
        base.Die(type);
    }

    private void ActiveBurningObjectToParent(int layerParent)
    {
        deadObject.gameObject.SetActive(true);
        if (layerParent <= 1)
        {
            deadObject.SetParent(this.transform.parent);
        }
        else
        {
            for (int i = 0; i < layerParent; i++)
            {
                deadObject.SetParent(this.transform.parent);
            }
        }
    }

    [EnemyAction]
    public void SetLayerGun(int index)
    {
        // Sets the sorting order of the animation's MeshRenderer, which sets its draw order
        // against other renderers.
        anim.gameObject.GetComponent<MeshRenderer>().sortingOrder = index;
    }

    [EnemyAction]
    public void TransformBossToCameraController(CameraBossEvent controller)
    {
        // Also gives the controller this transform; it must run before RemoteStartPart, which uses
        // the stored controller.
        cameraBossEventACtrl = controller;
        controller.bossObject = this.transform;
    }

    [EnemyAction]
    public void RemoteStartPart(int indexPart)
    {
        cameraBossEventACtrl.ActivePart(indexPart);
        // Records the active part in the shared data, which TimingPartEndless reads.
        CombatEventManager.Instance.CombatEventBoss.currentCompartment = indexPart;
    }

    public GameObject[] exploseBoss;
    [EnemyAction]
    public void ExploseBoss(int index)
    {
        // After half a second, only the explosion object at index is active; an out-of-range index
        // turns them all off.
        this.Delay(0.5f, () =>
        {
            for (int i = 0; i < exploseBoss.Length; i++)
            {
                exploseBoss[i].SetActive(i == index);
            }
        });
    }

    [Button]
    void TestDie()
    {
        // This inspector button marks the entry Dead, then kills the part as a dead-zone kill.
        dataBossEvent.state = EnemyStates.Dead;
        Die(SkyGameKit.EnemyKilledBy.DeadZone);
    }


    #region Bullet Hell
    void ActiveBulletHellShinden(int indexGroupBulletHell)
    {
        for (var i = 0; i < groupBulletHells.Length; i++)
        {
            // An index of -1, or any other out-of-range index, turns off every group.
            groupBulletHells[i].gameObject.SetActive(i == indexGroupBulletHell);
        }
    }

    [EnemyAction]
    public void ForceActiveBulletHellShindenByHealth()
    {
        // Picks the first group whose threshold the ratio exceeds: 0.8 gives group 0, 0.5 gives
        // group 1 and 0.1 gives group 2; at zero or below nothing changes. The thresholds must
        // already be set by Restart.
        float hpRatio = (float)CurrentHP / startHP;
        for (int i = 0; i < 3; i++)
        {
            if (hpRatio > cacheRationHPChangeBulletHell[i])
            {
                ActiveBulletHellShinden(i);
                indexBulletHell = i;
                break;
            }
        }
    }

    void ForceActiveBulletHellShindenByHealthEveryTime()
    {
        // Moves at most one group per HP write and never back: a ratio of 0.25 on group 0 moves
        // only to group 1, and the next write moves to group 2 because 0.25 is at or below 0.3.
        if (indexBulletHell != 2)
        {
            float hpRatio = (float)CurrentHP / startHP;
            if (hpRatio <= cacheRationHPChangeBulletHell[indexBulletHell])
            {
                indexBulletHell++;
                ActiveBulletHellShinden(indexBulletHell);
            }
        }
    }
    #endregion

    [EnemyAction]
    public void AcceptEnemyIsActive()
    {
        StartCoroutine(DelayAcceptEnemyActive());
    }

    #region enemy restart
    IEnumerator DelayAcceptEnemyActive()
    {
        // Waits one frame, so HP written in the same frame, such as in Restart, does not yet
        // trigger group changes or death.
        yield return null;

        enemyIsActive = true;
    }
    #endregion

    [EnemyAction]
    public void EndWave()
    {
        LevelManager.Instance.NextSequenceWave(1);
    }

    void MoveBoss()
    {
        // When the player dies, the boss body slides 40 units up from its current spot over 4
        // seconds; a child part only hides its box object.
        if (!isChildBoss)
        {
            transform.DOMoveY(40, 4).SetRelative();
        }
        else
        {
            boxEnemy.SetActive(false);
        }
    }

    [EnemyAction]
    public void TimingPartEndless(float delayFirst, float delaySecond, EventNewGroup eventEvendPause)
    {
        float delay = 0;
        // Parts 0 to 2 wait delayFirst and later parts wait delaySecond before the chosen group
        // event fires; a value that matches no case fires nothing.
        if (CombatEventManager.Instance.CombatEventBoss.currentCompartment < 3)
        {
            delay = delayFirst;
        }
        else
        {
            delay = delaySecond;
        }
        this.Delay(delay, () =>
        {
            switch (eventEvendPause)
            {
                case EventNewGroup.NewGroup_1:
                    {
                        newGroup1?.Invoke();
                        break;
                    }
                case EventNewGroup.NewGroup_2:
                    {
                        newGroup2?.Invoke();
                        break;
                    }
                case EventNewGroup.NewGroup_3:
                    {
                        newGroup3?.Invoke();
                        break;
                    }
                case EventNewGroup.NewGroup_4:
                    {
                        newGroup4?.Invoke();
                        break;
                    }
                case EventNewGroup.NewGroup_5:
                    {
                        newGroup5?.Invoke();
                        break;
                    }
                case EventNewGroup.NewGroup_6:
                    {
                        newGroup6?.Invoke();
                        break;
                    }
                case EventNewGroup.NewGroup_7:
                    {
                        newGroup7?.Invoke();
                        break;
                    }
                case EventNewGroup.NewGroup_8:
                    {
                        newGroup8?.Invoke();
                        break;
                    }
            }
        });
    }
}
