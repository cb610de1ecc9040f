using System;
using UnityEngine;
using UnityEngine.Events;

public class EnemyMultipleLaser : EnemyBehavior
{
    public ChildEnemyMultipleLaser[] childLasers;
    /// <summary>
    /// Copy of childLasers.Length, set in Awake; the HP setter and Die loop up to it, so before
    /// Awake they touch no emitter.
    /// </summary>
    private int lenghtChildLasers;
    /// <summary>
    /// Awake subscribes KillEnemy here, so invoking this callback kills the enemy only once no
    /// emitter is active.
    /// </summary>
    public UnityAction killGunLaser;

    override public long CurrentHP
    {
        get
        {
            return _currentHP;
        }
        set
        {
            // This write's damage, e.g. 100 to 70 gives 30, goes on to the emitters below.
            long damage = _currentHP - value;
            _currentHP = value;
            // Checking for the dead state keeps a later HP write from calling Die again and
            // counting the kill twice.
            if (State != SkyGameKit.Enemy_State.DEAD)
            {
                if (this.CurrentHP <= 0)
                {
                    Die();
                    PersistentSingleton<GameStatistic>.Instance.enemyAircraftKilledNumber++;
                }
                else
                {
                    // The damage is applied only to emitters active in the hierarchy.
                    for (int i = 0; i < lenghtChildLasers; i++)
                    {
                        if (childLasers[i].gameObject.activeInHierarchy)
                        {
                            EnemyLaserHitDame laserHitDame = childLasers[i].GetComponentInChildren<EnemyLaserHitDame>();
                            // Only positive damage is passed on: raising HP, say from 70 to 100,
                            // gives -30 and leaves the emitters unchanged.
                            if (damage > 0)
                            {
                                laserHitDame.CurrentHP -= damage;
                                laserHitDame.ActiveProgessBarHp();
                            }
                        }
                    }
                }
            }
        }
    }

    override protected void Awake()
    {
        base.Awake();
        killGunLaser += KillEnemy;
        lenghtChildLasers = childLasers.Length;
    }

    /// <summary>
    /// Starts from the emitter count and subtracts each inactive one: with three emitters all
    /// inactive the count reaches 0 and the enemy dies.
    /// </summary>
    void KillEnemy()
    {
        int childActiveCount = lenghtChildLasers;
        for (int i = 0; i < childLasers.Length; i++)
        {
            if (!childLasers[i].gameObject.activeInHierarchy)
            {
                childActiveCount--;
            }
        }
        if (childActiveCount == 0)
        {
            Die();
            PersistentSingleton<GameStatistic>.Instance.enemyAircraftKilledNumber++;
        }
    }

    [SkyGameKit.EnemyAction]
    public void DieByDeadZone()
    {
        Die(SkyGameKit.EnemyKilledBy.DeadZone);
    }

    public override void Die(SkyGameKit.EnemyKilledBy type = SkyGameKit.EnemyKilledBy.Player)
    {
        // After the base death handling, every emitter is switched off, so none outlives the
        // parent.
        base.Die(type);
        for (int i = 0; i < lenghtChildLasers; i++)
        {
            childLasers[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Switches on the rotating part of the emitter at the given index.
    /// </summary>
    [SkyGameKit.EnemyAction]
    public void ActiveLaserRotate(int index)
    {
        childLasers[index].laserRotate.SetActive(true);
    }

    /// <summary>
    /// Places the emitter relative to MotherTurn, rebuilds its connection list and fires it; a null
    /// index array does nothing, and repeated indexes, e.g. {1, 1, 2}, give only two connections.
    /// </summary>
    [SkyGameKit.EnemyAction]
    public void ControlChildLaser(int indexLaser, Vector3 positonLaser, int[] connectBranchIndexs)
    {
        ChildEnemyMultipleLaser laserController = childLasers[indexLaser];
        if (laserController != null && connectBranchIndexs != null)
        {
            laserController.transform.position = positonLaser + MotherTurn.transform.position;
            laserController.pointLaserConnects.Clear(); // remove before assign new value
            // The emitter is activated before ActiveLaser is called on it.
            if (!laserController.gameObject.activeInHierarchy)
            {
                laserController.gameObject.SetActive(true);
            }
            for (int i = 0; i < connectBranchIndexs.Length; i++)
            {
                ChildEnemyMultipleLaser enemyLaser = childLasers[connectBranchIndexs[i]];
                if (!laserController.pointLaserConnects.Contains(enemyLaser))
                {
                    laserController.pointLaserConnects.Add(enemyLaser);
                }
            }
            laserController.ActiveLaser();
        }
    }

}
