/*
 * An enemy that belongs to a parent spawn group and exposes EnemyAction methods. These actions
 * stop or resume a wave, toggle its child objects, aim at the target and activate the parent. They
 * can also kill every member of its group. Dying is routed through the parent while
 * sendEnemyToParentManager is set, and Restart sets it each time. An actual death only happens
 * once the flag has been cleared.
 */
using SkyGameKit;
using System;
using UnityEngine;

public class EnemyBattleship : EnemyBehavior
{
    public GameObject burnObject;
    public GameObject renderObject;
    public GameObject triggerArea;
    [HideInInspector]
    public bool sendEnemyToParentManager = false;

    #region Action Defines
    /// <summary>
    /// Stop the given wave
    /// </summary>
    /// <param name="pointWave"></param>
    [EnemyAction]
    public void StopPointWave(WaveManager pointWave)
    {
        pointWave.enabled = false;
    }

    /// <summary>
    /// Resume the given wave
    /// </summary>
    /// <param name="pointWave"></param>
    [EnemyAction]
    public void ResumePointWave(WaveManager pointWave)
    {
        pointWave.enabled = true;
    }

    [EnemyAction]
    public void StateRenderObject(bool state)
    {
        renderObject.SetActive(state);
    }

    [EnemyAction]
    public void StateTriggerAreaObject(bool state)
    {
        triggerArea.SetActive(state);
    }

    [EnemyAction]
    public void StateBurnObject(bool state)
    {
        burnObject.SetActive(state);
    }

    [EnemyAction]
    public void LookAtToPlayer()
    {
        LockOnTarget lockOnTarget = GetComponent<LockOnTarget>();
        if (lockOnTarget != null)
            lockOnTarget.FindTarget();
    }

    [EnemyAction]
    public void ActiveBattleShip()
    {
        // Delegates to the parent spawn manager this enemy was assigned at spawn.
        parentSpawnByPosition.ActiveTurnParentSpawnByPosition();
    }

    [EnemyAction]
    public void DeadBattleshipParentByPlayer()
    {
        // Each member's flag is cleared before Die, so Die runs the real base death rather than
        // sending the enemy back to the parent. This loop covers the parent's dead-list, and the
        // next loop covers the live list.
        foreach (EnemyBattleship enemyBehavior in parentSpawnByPosition.listEnemyBehaviorDeads)
        {
            enemyBehavior.sendEnemyToParentManager = false;
            enemyBehavior.Die(EnemyKilledBy.Player);
        }
        foreach (EnemyBattleship enemyBehavior in parentSpawnByPosition.listEnemyBehaviors)
        {
            enemyBehavior.sendEnemyToParentManager = false;
            enemyBehavior.Die(EnemyKilledBy.Player);
        }
    }

    [EnemyAction, Sirenix.OdinInspector.Button]
    public void DeadBattleshipParentByDeadZone()
    {
        // Same as the player variant, but each death is credited to the dead zone.
        foreach (EnemyBattleship enemyBehavior in parentSpawnByPosition.listEnemyBehaviorDeads)
        {
            enemyBehavior.sendEnemyToParentManager = false;
            enemyBehavior.Die(EnemyKilledBy.DeadZone);
        }
        foreach (EnemyBattleship enemyBehavior in parentSpawnByPosition.listEnemyBehaviors)
        {
            enemyBehavior.sendEnemyToParentManager = false;
            enemyBehavior.Die(EnemyKilledBy.DeadZone);
        }
    }
    #endregion

    [Sirenix.OdinInspector.Button]
    private void ForceDieTestUnit()
    {
        // Goes straight to the parent's removal path, bypassing the flag check in Die.
        parentSpawnByPosition.SendRemoveEnemyToParent(this);
    }

    public override void Restart()
    {
        base.Restart();
        // Set after base.Restart, so a reused enemy starts out reporting its death to the parent
        // again.
        sendEnemyToParentManager = true;
    }

    public override void Die(EnemyKilledBy type = EnemyKilledBy.Player)
    {
        if (sendEnemyToParentManager)
        {
            // While the flag is set, the parent handles the death and base.Die is not called here.
            parentSpawnByPosition.SendRemoveEnemyToParent(this);
        }
        else
        {
            base.Die(type);
            // Re-arms the flag after the real death, so the next Die goes to the parent again
            // unless it is cleared first.
            sendEnemyToParentManager = true;
        }
    }
}
